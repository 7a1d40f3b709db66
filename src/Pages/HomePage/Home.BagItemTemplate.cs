/*
 * Builds, in code, the card template that shows each bag item on the home page. Each card holds a
 * cached image, a name, a formatted total price and a row of plus, count and minus controls, all
 * inside a bordered frame. Every control takes its value from the bound item through property-name
 * bindings. Both buttons pass the item's IdProduct to the page's Plus_Clicked and Minus_Clicked
 * handlers. FindResource resolves theme keys from the page's resources first and then from the
 * application's, so the name label can pick up a shared text colour.
 */
using FFImageLoading.Forms;
using Plugin.Media;
using GalsaNor.Resources.DependencyServices;
using GalsaNor.Server.CatalogConfiguration.Slider;
using GalsaNor.Server.Contact;
using GalsaNor.Server.Deal;
using GalsaNor.Server.News;
using GalsaNor.Server.PhoneNordadex;
using GalsaNor.Server.ProductAndWarehousing;
using GalsaNor.Server.Support;
using GalsaNor.ViewModel;
using GalsaNor.ViewModel.System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalsaNor.Pages.HomePage
{
    public partial class Home : ContentPage
    {
        private DataTemplate CreateBagItemTemplate()
        {
            // The factory lambda runs for each item the list realises, so every card gets its own
            // controls, and each new button gets its own handler subscriptions.
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 150
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageName");
                // The GalsaNorLogo image stays visible until the bound ImageName source has
                // loaded.
                image.LoadingPlaceholder = "GalsaNorLogo";

                var separator = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var nameLabel = new Label
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, "NameEn");
                // The colour is applied only when the key exists and holds a Color. A missing key,
                // or a value of another type, leaves the platform's default text colour.
                if (FindResource("TextColor") is Color textColor)
                    nameLabel.TextColor = textColor;

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#5C5CD6"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 rounds to whole units and adds group separators for the current culture. For
                // example, a TotalPrice of 12500.4 shows as "🛒 12,500" under en-US.
                priceLabel.SetBinding(Label.TextProperty, "TotalPrice", stringFormat: "🛒 {0:N0}");

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Three equal star columns give the plus button, the count and the minus button
                // one third of the row width each.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition());

                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step3",
                    BackgroundColor = Color.Transparent
                };
                plusButton.Clicked += Plus_Clicked;
                // No Command is bound, so the IdProduct in CommandParameter reaches Plus_Clicked
                // only through the sender button. This is how the shared handler tells which
                // product was tapped.
                plusButton.SetBinding(Button.CommandParameterProperty, "IdProduct");
                var plusStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                plusStack.Children.Add(plusButton);
                grid.Children.Add(plusStack, 0, 0);

                // Because the entry is read-only, the displayed count changes only when TedadBag
                // changes on the item, not by typing.
                var countEntry = new Entry
                {
                    IsReadOnly = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric
                };
                countEntry.SetBinding(Entry.TextProperty, "TedadBag");
                var countStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                countStack.Children.Add(countEntry);
                grid.Children.Add(countStack, 1, 0);

                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step3",
                    BackgroundColor = Color.Transparent
                };
                minusButton.Clicked += Minus_Clicked;
                // The minus button carries the same IdProduct as the plus button, so both handlers
                // identify the product the same way.
                minusButton.SetBinding(Button.CommandParameterProperty, "IdProduct");
                var minusStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                minusStack.Children.Add(minusButton);
                grid.Children.Add(minusStack, 2, 0);

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Spacing = 5
                };
                // The order in which children are added sets the card's layout from top to bottom:
                // image, separator, name, price, then the button row.
                content.Children.Add(image);
                content.Children.Add(separator);
                content.Children.Add(nameLabel);
                content.Children.Add(priceLabel);
                content.Children.Add(grid);

                return new Frame
                {
                    BorderColor = Color.FromHex("#455A64"),
                    CornerRadius = 2,
                    Padding = new Thickness(2),
                    Content = content
                };
            });
        }

        /// <summary>
        /// The page dictionary is checked first, so a page-level entry overrides an application
        /// entry with the same key. The method returns null when neither dictionary has the key or
        /// when Application.Current is null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
