/*
 * Builds, in code, the view tree for one product card in the latest-items list and returns it
 * wrapped in a ContentView. Each child binds to the current item's ImageName, NameEn, TotalPrice
 * and TedadDarBag. Image taps and the plus and minus buttons are routed to handlers on the owning
 * Main page through the root field. ForIdiom picks the card's size and alignment from the device
 * idiom.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace GalsaNor.Page
{
    public partial class Main : ContentPage
    {
        private sealed partial class LatestTemplate
        {
            /// <summary>
            /// The owning page whose ClickImage, Plus_Clicked and Minus_Clicked handlers are
            /// attached to every card; it must be assigned before LoadDataTemplate runs, or the
            /// event subscriptions throw NullReferenceException.
            /// </summary>
            internal Main root;

            /// <summary>
            /// Each call builds a new, independent tree, so no controls are shared between items;
            /// the bindings have no source until the returned view's BindingContext is set to an
            /// item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var container = new ContentView();

                var card = new Frame();
                card.BorderColor = Color.Gray;
                card.CornerRadius = 5f;
                card.IsClippedToBounds = true;
                // Phones and unlisted idioms get StartAndExpand, while tablets and desktops get
                // CenterAndExpand, so the card is centred only on larger screens.
                card.HorizontalOptions = ForIdiom(LayoutOptions.StartAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.StartAndExpand);
                card.VerticalOptions = ForIdiom(LayoutOptions.StartAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.StartAndExpand);
                card.HasShadow = false;
                card.Padding = new Thickness(0);
                card.Margin = new Thickness(0, 0, 6, 0);
                // Width is 163 on a phone, 190 on a tablet and 250 on a desktop, and any other
                // idiom falls back to the phone value of 163.
                card.WidthRequest = ForIdiom(163d, 190d, 250d, 163d);
                card.MinimumHeightRequest = 285d;
                // Height is fixed at 285 on every idiom, so the 150-high image plus labels and
                // stepper must fit; IsClippedToBounds cuts off anything that overflows.
                card.HeightRequest = 285d;

                var body = new StackLayout();
                body.Orientation = StackOrientation.Vertical;
                body.HorizontalOptions = LayoutOptions.FillAndExpand;
                body.VerticalOptions = LayoutOptions.FillAndExpand;
                body.Spacing = 1d;

                var image = new CachedImage();
                image.LoadingPlaceholder = "GalsaNorLogo";
                image.ErrorPlaceholder = "GalsaNorLogo";
                image.CacheDuration = TimeSpan.FromDays(7);
                image.DownsampleToViewSize = true;
                // The source comes from the item's ImageName; the logo shows while loading or
                // after a failure, and downloads are cached for seven days.
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageName"));
                image.Aspect = Aspect.Fill;
                image.HeightRequest = 150d;

                var imageTap = new TapGestureRecognizer();
                // Binding the recognizer's BindingContext to "." gives it the whole item, so the
                // sender of Tapped carries the item this card shows.
                imageTap.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
                imageTap.Tapped += root.ClickImage;
                image.GestureRecognizers.Add(imageTap);
                body.Children.Add(image);

                var separator = new BoxView();
                separator.Color = Color.Gray;
                separator.HeightRequest = 0.5;
                separator.HorizontalOptions = LayoutOptions.FillAndExpand;
                body.Children.Add(separator);

                var nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, new Binding("NameEn"));
                nameLabel.Margin = new Thickness(5, 0, 5, 5);
                nameLabel.FontSize = 14d;
                nameLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                nameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                body.Children.Add(nameLabel);

                var priceLabel = new Label();
                priceLabel.FontAttributes = FontAttributes.Bold;
                priceLabel.Margin = new Thickness(5, 0, 5, 5);
                priceLabel.TextColor = Color.FromHex("#5C5CD6");
                // N0 groups thousands and drops decimals, so a TotalPrice of 12500 shows as "🛒
                // 12,500" under a culture that uses comma separators.
                priceLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "🛒 {0:N0}"));
                priceLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                priceLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                body.Children.Add(priceLabel);

                var quantityFrame = new Frame();
                quantityFrame.Padding = new Thickness(0);
                quantityFrame.Margin = new Thickness(0);
                quantityFrame.BorderColor = Color.Gray;
                quantityFrame.VerticalOptions = LayoutOptions.EndAndExpand;
                quantityFrame.HorizontalOptions = LayoutOptions.EndAndExpand;
                quantityFrame.CornerRadius = 0f;
                quantityFrame.IsClippedToBounds = true;

                // Three equal star columns hold, left to right, the plus button, the count and the
                // minus button in one row.
                var quantityGrid = new Grid();
                quantityGrid.ColumnSpacing = 0d;
                quantityGrid.RowSpacing = 0d;
                quantityGrid.HorizontalOptions = LayoutOptions.Center;
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.RowDefinitions.Add(new RowDefinition());

                var plusHolder = new StackLayout();
                plusHolder.HorizontalOptions = LayoutOptions.Center;
                plusHolder.VerticalOptions = LayoutOptions.Center;
                Grid.SetColumn(plusHolder, 0);
                Grid.SetRow(plusHolder, 0);
                plusHolder.BackgroundColor = Color.White;

                var plusButton = new Button();
                // Subscribed per card, so each generated button calls the single shared handler on
                // root.
                plusButton.Clicked += root.Plus_Clicked;
                plusButton.ImageSource = "add_circle";
                plusButton.ClassId = "Step2";
                // CommandParameter is bound to the whole item so the clicked button, as sender,
                // exposes the item to be changed; both buttons share the ClassId "Step2".
                plusButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                plusButton.BorderColor = Color.White;
                plusButton.BackgroundColor = Color.White;
                plusHolder.Children.Add(plusButton);
                quantityGrid.Children.Add(plusHolder);

                var countHolder = new StackLayout();
                countHolder.HorizontalOptions = LayoutOptions.Center;
                countHolder.VerticalOptions = LayoutOptions.Center;
                Grid.SetColumn(countHolder, 1);
                Grid.SetRow(countHolder, 0);
                countHolder.BackgroundColor = Color.White;

                var countLabel = new Label();
                countLabel.HorizontalTextAlignment = TextAlignment.Center;
                countLabel.FontAttributes = FontAttributes.Bold;
                countLabel.FontSize = 18d;
                // The count follows TedadDarBag and refreshes only when the item raises a property
                // change for it.
                countLabel.SetBinding(Label.TextProperty, new Binding("TedadDarBag"));
                countLabel.VerticalTextAlignment = TextAlignment.Center;
                countHolder.Children.Add(countLabel);
                quantityGrid.Children.Add(countHolder);

                var minusHolder = new StackLayout();
                minusHolder.HorizontalOptions = LayoutOptions.Center;
                minusHolder.VerticalOptions = LayoutOptions.Center;
                Grid.SetColumn(minusHolder, 2);
                Grid.SetRow(minusHolder, 0);
                minusHolder.BackgroundColor = Color.White;

                var minusButton = new Button();
                minusButton.Clicked += root.Minus_Clicked;
                minusButton.ImageSource = "remove_circle";
                minusButton.ClassId = "Step2";
                // Same item binding as the plus button, so the minus handler can tell which item
                // to decrease.
                minusButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                minusButton.BorderColor = Color.White;
                minusButton.BackgroundColor = Color.White;
                minusHolder.Children.Add(minusButton);
                quantityGrid.Children.Add(minusHolder);

                // The tree is closed from the inside out: grid into its frame, body into the card,
                // and the card into the returned container.
                quantityFrame.Content = quantityGrid;
                body.Children.Add(quantityFrame);
                card.Content = body;
                container.Content = card;
                return container;
            }

            /// <summary>
            /// Returns one of four values by Device.Idiom, letting each layout setting be written
            /// as a single expression.
            /// </summary>
            private static T ForIdiom<T>(T phone, T tablet, T desktop, T other)
            {
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone:
                        return phone;
                    case TargetIdiom.Tablet:
                        return tablet;
                    case TargetIdiom.Desktop:
                        return desktop;
                    // Catches every idiom not listed, such as TV, Watch or Unsupported.
                    default:
                        return other;
                }
            }
        }
    }
}
