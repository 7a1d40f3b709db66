/*
 * Builds the view for one product card: an image, a divider, name and price labels, and a
 * plus/quantity/minus counter, all nested in bordered frames. Every displayed value comes from a
 * binding against the item set as binding context, so the same template code can produce a card
 * for any product. Taps and clicks are wired to handlers on the owning Main page held in root,
 * which must be assigned before LoadDataTemplate runs. Card width and alignment are chosen from
 * the device idiom when the view is built.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
namespace GalsaNor.Page
{
    public partial class Main : INotifyPropertyChanged
    {
        private sealed partial class PopularTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// Owning page that supplies ClickImage, Plus_Clicked and Minus_Clicked; if it is null,
            /// LoadDataTemplate throws a NullReferenceException at the first handler subscription.
            /// </summary>
            internal Main root;

            public PopularTemplate()
            {
            }

            /// <summary>
            /// Each call creates a new view tree with its own controls and handler subscriptions,
            /// and returns it as an object wrapped in a ContentView.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // On tablet and desktop the card is centered; on phones and every other idiom it
                // is aligned to the start.
                bool largeScreen = Device.Idiom == TargetIdiom.Tablet || Device.Idiom == TargetIdiom.Desktop;
                // Width is 190 on a tablet and 250 on a desktop; any other idiom, such as a phone,
                // falls through to 163.
                double cardWidth = Device.Idiom == TargetIdiom.Tablet ? 190.0 : Device.Idiom == TargetIdiom.Desktop ? 250.0 : 163.0;

                // The logo placeholder shows both while the image loads and when loading fails;
                // DownsampleToViewSize decodes at the displayed size rather than the full source
                // size.
                var productImage = new FFImageLoading.Forms.CachedImage
                {
                    LoadingPlaceholder = "GalsaNorLogo",
                    ErrorPlaceholder = "GalsaNorLogo",
                    CacheDuration = TimeSpan.FromDays(7),
                    DownsampleToViewSize = true,
                    Aspect = Aspect.Fill,
                    HeightRequest = 150.0
                };
                // The "ImageName" path is resolved against the item in the current binding
                // context.
                productImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageName");
                var imageTap = new TapGestureRecognizer();
                // Binding "." makes the recognizer's binding context the whole item, so ClickImage
                // can identify the tapped product from the sender.
                imageTap.SetBinding(BindableObject.BindingContextProperty, ".");
                imageTap.Tapped += root.ClickImage;
                productImage.GestureRecognizers.Add(imageTap);

                var divider = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var nameLabel = new Label
                {
                    Margin = new Thickness(5.0, 0.0, 5.0, 5.0),
                    FontSize = 14.0,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, "NameEn");

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(5.0, 0.0, 5.0, 5.0),
                    TextColor = Color.FromHex("#5C5CD6"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 rounds to whole numbers and adds group separators for the current culture;
                // for example, 125000 shows as "🛒 125,000" under an English culture.
                priceLabel.SetBinding(Label.TextProperty, "TotalPrice", stringFormat: "🛒 {0:N0}");

                var counterGrid = new Grid
                {
                    ColumnSpacing = 0.0,
                    RowSpacing = 0.0,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Three equal star columns hold the counter parts: plus in column 0, quantity in
                // column 1 and minus in column 2.
                counterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
                counterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
                counterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
                counterGrid.RowDefinitions.Add(new RowDefinition());

                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step5",
                    BorderColor = Color.White,
                    BackgroundColor = Color.White
                };
                plusButton.Clicked += root.Plus_Clicked;
                // The command parameter carries the whole item, so Plus_Clicked can tell from the
                // sender button which product to change.
                plusButton.SetBinding(Button.CommandParameterProperty, ".");
                var plusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                plusLayout.Children.Add(plusButton);
                counterGrid.Children.Add(plusLayout, 0, 0);

                var quantityLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18.0,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The quantity text changes only when the bound item reports a change to
                // TedadDarBag.
                quantityLabel.SetBinding(Label.TextProperty, "TedadDarBag");
                var quantityLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                quantityLayout.Children.Add(quantityLabel);
                counterGrid.Children.Add(quantityLayout, 1, 0);

                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step5",
                    BorderColor = Color.White,
                    BackgroundColor = Color.White
                };
                minusButton.Clicked += root.Minus_Clicked;
                // Minus receives the same whole-item parameter as plus, so both handlers see the
                // same product.
                minusButton.SetBinding(Button.CommandParameterProperty, ".");
                var minusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                minusLayout.Children.Add(minusButton);
                counterGrid.Children.Add(minusLayout, 2, 0);

                // Zero padding, square corners and clipping keep the gray border tight around the
                // counter grid, and EndAndExpand pushes the counter to the bottom of the card.
                var counterFrame = new Frame
                {
                    Padding = new Thickness(0.0),
                    Margin = new Thickness(0.0),
                    BorderColor = Color.Gray,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    CornerRadius = 0f,
                    IsClippedToBounds = true,
                    Content = counterGrid
                };

                // Children stack from top to bottom in the order they are added below, with only
                // one unit of spacing between them.
                var cardLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 1.0
                };
                cardLayout.Children.Add(productImage);
                cardLayout.Children.Add(divider);
                cardLayout.Children.Add(nameLabel);
                cardLayout.Children.Add(priceLabel);
                cardLayout.Children.Add(counterFrame);

                // Setting MinimumHeightRequest and HeightRequest to the same 285 gives every card
                // the same height, and the margin leaves a 6-unit gap on the right side only.
                var cardFrame = new Frame
                {
                    BorderColor = Color.Gray,
                    CornerRadius = 5f,
                    IsClippedToBounds = true,
                    HorizontalOptions = largeScreen ? LayoutOptions.CenterAndExpand : LayoutOptions.StartAndExpand,
                    VerticalOptions = largeScreen ? LayoutOptions.CenterAndExpand : LayoutOptions.StartAndExpand,
                    HasShadow = false,
                    Padding = new Thickness(0.0),
                    Margin = new Thickness(0.0, 0.0, 6.0, 0.0),
                    WidthRequest = cardWidth,
                    MinimumHeightRequest = 285.0,
                    HeightRequest = 285.0,
                    Content = cardLayout
                };

                // Wrapping the frame in a ContentView gives the template a single root view to
                // return.
                return new ContentView { Content = cardFrame };
            }
        }
    }
}
