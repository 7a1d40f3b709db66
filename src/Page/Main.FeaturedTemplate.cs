/*
 * Builds, in code, the view for one featured product: a bordered frame holding a cached image, a
 * divider, name and price labels, and a three-column quantity strip with plus and minus buttons
 * around a count. Each control binds to a property of the item set as its binding context. The
 * image tap and both button clicks are routed to handlers on the Main instance in root. ByIdiom
 * picks sizes and alignments by device type, and CreateCell places each quantity element in its
 * grid column.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace GalsaNor.Page
{
    public partial class Main
    {
        private sealed partial class FeaturedTemplate
        {
            /// <summary>
            /// Must be assigned before LoadDataTemplate runs, because the tap and click
            /// subscriptions dereference it and a null value throws there.
            /// </summary>
            internal Main root;

            /// <summary>
            /// Each call builds a fresh control tree, so every item shown gets its own controls and
            /// bindings; the result is returned as object wrapped in a ContentView.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Width and alignment depend on the device: a phone gets 163 wide with
                // StartAndExpand, a tablet 190 and a desktop 250 with CenterAndExpand, and any
                // other idiom falls back to the phone values. The right margin of 6 spaces
                // neighbouring cells apart.
                var productFrame = new Frame
                {
                    BorderColor = Color.Gray,
                    CornerRadius = 5,
                    IsClippedToBounds = true,
                    HorizontalOptions = ByIdiom(LayoutOptions.StartAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.StartAndExpand),
                    VerticalOptions = ByIdiom(LayoutOptions.StartAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.StartAndExpand),
                    HasShadow = false,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 6, 0),
                    WidthRequest = ByIdiom(163d, 190d, 250d, 163d),
                    MinimumHeightRequest = 285,
                    HeightRequest = 285
                };

                var productStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 1
                };

                // The same local image is shown while loading and when loading fails; fetched
                // images stay cached for seven days and are decoded at the view's size rather than
                // full resolution.
                var productImage = new CachedImage
                {
                    LoadingPlaceholder = ImageSource.FromFile("GalsaNorLogo"),
                    ErrorPlaceholder = ImageSource.FromFile("GalsaNorLogo"),
                    CacheDuration = TimeSpan.FromDays(7),
                    DownsampleToViewSize = true,
                    Aspect = Aspect.Fill,
                    HeightRequest = 150
                };
                productImage.SetBinding(CachedImage.SourceProperty, "ImageName");

                var imageTap = new TapGestureRecognizer();
                // Binding to "." makes the recognizer's context the item itself, so the item can
                // be reached through the sender handed to root.ClickImage.
                imageTap.SetBinding(BindableObject.BindingContextProperty, ".");
                imageTap.Tapped += root.ClickImage;
                productImage.GestureRecognizers.Add(imageTap);
                productStack.Children.Add(productImage);

                // A half-unit gray line separating the image from the text below it.
                productStack.Children.Add(new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                });

                var nameLabel = new Label
                {
                    Margin = new Thickness(5, 0, 5, 5),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, "NameEn");
                productStack.Children.Add(nameLabel);

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(5, 0, 5, 5),
                    TextColor = Color.FromHex("#5C5CD6"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 groups thousands and drops decimals, so a TotalPrice of 1234567 shows as "🛒
                // 1,234,567" in a culture that uses commas as separators.
                priceLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "🛒 {0:N0}"));
                productStack.Children.Add(priceLabel);

                // EndAndExpand pushes the quantity strip to the bottom and right of the remaining
                // space in the stack.
                var quantityFrame = new Frame
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    BorderColor = Color.Gray,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    CornerRadius = 0,
                    IsClippedToBounds = true
                };

                var quantityGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.Center
                };
                // Three equal star columns: plus in column 0, the count in column 1 and minus in
                // column 2, all in the single row.
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                quantityGrid.RowDefinitions.Add(new RowDefinition());

                var plusStack = CreateCell(0);
                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step1",
                    BorderColor = Color.White,
                    BackgroundColor = Color.White
                };
                plusButton.Clicked += root.Plus_Clicked;
                // The button's CommandParameter carries the bound item, so root.Plus_Clicked can
                // tell from its sender which product was pressed.
                plusButton.SetBinding(Button.CommandParameterProperty, ".");
                plusStack.Children.Add(plusButton);
                quantityGrid.Children.Add(plusStack);

                var countStack = CreateCell(1);
                var countLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The count between the buttons shows TedadDarBag of the bound item.
                countLabel.SetBinding(Label.TextProperty, "TedadDarBag");
                countStack.Children.Add(countLabel);
                quantityGrid.Children.Add(countStack);

                var minusStack = CreateCell(2);
                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step1",
                    BorderColor = Color.White,
                    BackgroundColor = Color.White
                };
                // Same wiring as the plus button, routed to root.Minus_Clicked; both buttons share
                // the ClassId "Step1".
                minusButton.Clicked += root.Minus_Clicked;
                minusButton.SetBinding(Button.CommandParameterProperty, ".");
                minusStack.Children.Add(minusButton);
                quantityGrid.Children.Add(minusStack);

                quantityFrame.Content = quantityGrid;
                productStack.Children.Add(quantityFrame);
                productFrame.Content = productStack;

                return new ContentView { Content = productFrame };
            }

            /// <summary>
            /// Sets the attached Grid column and row on the wrapper, which the grid reads when the
            /// cell is added through Children.Add.
            /// </summary>
            private static StackLayout CreateCell(int column)
            {
                var cell = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                Grid.SetColumn(cell, column);
                Grid.SetRow(cell, 0);
                return cell;
            }

            /// <summary>
            /// Device.Idiom is read on every call; any idiom other than Phone, Tablet or Desktop,
            /// such as TV or Watch, gets the fallback value.
            /// </summary>
            private static T ByIdiom<T>(T phone, T tablet, T desktop, T fallback)
            {
                switch (Device.Idiom)
                {
                    case TargetIdiom.Phone:
                        return phone;
                    case TargetIdiom.Tablet:
                        return tablet;
                    case TargetIdiom.Desktop:
                        return desktop;
                    default:
                        return fallback;
                }
            }
        }
    }
}
