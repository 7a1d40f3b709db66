/*
 * Builds one product card for the Home page's product list: a bordered frame around a vertical
 * stack with the product image, a thin separator, the name, the price and a three-column row of
 * add, count and remove controls. Every binding resolves against the card's binding context, so
 * one card shows one product item. The add and remove buttons route taps to the root page's
 * Plus_Clicked and Minus_Clicked handlers, each button carrying the product's IdProduct so the
 * shared handlers can tell cards apart.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace GalsaNor.Pages.HomePage
{
    public partial class Home : ContentPage
    {
        private sealed partial class ProductCardTemplate
        {
            /// <summary>
            /// Creates a new view tree on each call, so no controls are shared between cards, and
            /// returns the outer Frame typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    BorderColor = Color.FromHex("#455A64"),
                    CornerRadius = 2f,
                    Padding = new Thickness(2.0)
                };

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Spacing = 5.0
                };

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 150.0
                };
                // CachedImage loads the bound ImageName through FFImageLoading and shows the
                // GalsaNorLogo placeholder until that load completes.
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageName"));
                image.LoadingPlaceholder = "GalsaNorLogo";
                content.Children.Add(image);

                var separator = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                content.Children.Add(separator);

                // The page's own resources are searched first so a page-level TextColor overrides
                // the application-wide one.
                object textColor;
                if (!root.Resources.TryGetValue("TextColor", out textColor))
                {
                    Application.Current.Resources.TryGetValue("TextColor", out textColor);
                }

                // The cast needs a Color stored under TextColor in one of the two dictionaries,
                // because unboxing a missing (null) value into Color throws.
                var nameLabel = new Label
                {
                    TextColor = (Color)textColor,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("NameEn"));
                content.Children.Add(nameLabel);

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#5C5CD6"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 rounds to a whole number with group separators, so a TotalPrice of 12499.6
                // shows as "🛒 12,500" under a culture that uses commas.
                priceLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "🛒 {0:N0}"));
                content.Children.Add(priceLabel);

                var grid = new Grid
                {
                    ColumnSpacing = 0.0,
                    RowSpacing = 0.0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Three equal star columns split the row width into thirds for the add button, the
                // count and the remove button.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition());

                var plusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(plusLayout, 0);
                Grid.SetRow(plusLayout, 0);
                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step5",
                    BackgroundColor = Color.Transparent
                };
                // Both buttons share the page handlers, so the bound IdProduct command parameter
                // is the only value that identifies which product was tapped.
                plusButton.Clicked += root.Plus_Clicked;
                plusButton.SetBinding(Button.CommandParameterProperty, new Binding("IdProduct"));
                plusLayout.Children.Add(plusButton);
                grid.Children.Add(plusLayout);

                var countLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(countLayout, 1);
                Grid.SetRow(countLayout, 0);
                // The count is read-only: TedadBag changes only through the add and remove
                // handlers, and the field never takes typed input.
                var countEntry = new Entry
                {
                    IsReadOnly = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric
                };
                // With the default binding mode this field shows the current TedadBag value and
                // refreshes when the item raises a change for it.
                countEntry.SetBinding(Entry.TextProperty, new Binding("TedadBag"));
                countLayout.Children.Add(countEntry);
                grid.Children.Add(countLayout);

                var minusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetColumn(minusLayout, 2);
                Grid.SetRow(minusLayout, 0);
                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step5",
                    BackgroundColor = Color.Transparent
                };
                minusButton.Clicked += root.Minus_Clicked;
                minusButton.SetBinding(Button.CommandParameterProperty, new Binding("IdProduct"));
                minusLayout.Children.Add(minusButton);
                grid.Children.Add(minusLayout);

                content.Children.Add(grid);
                frame.Content = content;
                return frame;
            }
        }
    }
}
