/*
 * Builds the card shown for each product in a list on the home page: a framed vertical stack
 * holding a cached image, a thin separator, name and price labels, and a row with add, count and
 * remove controls. Each card binds to its item's ImageName, NameEn, TotalPrice, TedadBag and
 * IdProduct. Both buttons carry the item's IdProduct as CommandParameter and raise the page's
 * Plus_Clicked and Minus_Clicked handlers. Text colors are read from page resources first, then
 * application resources, and otherwise fall back to the default color.
 */
using FFImageLoading.Forms;
using GalsaNor.Model.Other;
using GalsaNor.Model.Ordering;
using GalsaNor.Model.Product;
using GalsaNor.Service.APIServices;
using GalsaNor.Service.APIServices.Ordering;
using GalsaNor.Service.APIServices.Product;
using GalsaNor.ViewModel.System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Pages.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        private DataTemplate CreateProductItemTemplate()
        {
            // The factory runs for each card the list creates, so every card gets its own controls
            // and handler subscriptions. Bindings resolve against whichever item becomes that
            // card's BindingContext.
            return new DataTemplate(() =>
            {
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 150d
                };
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImageName"));
                // The placeholder string is converted to an image source that is shown until the
                // bound image has loaded.
                image.LoadingPlaceholder = "GalsaNorLogo";

                var separator = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var nameLabel = new Label
                {
                    TextColor = GetResourceColor("TextColor"),
                    FontSize = 14d,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("NameEn"));

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#5C5CD6"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 rounds to whole numbers and adds culture-specific group separators, so a
                // TotalPrice of 125000 shows as "🛒 125,000" under an English culture.
                priceLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "🛒 {0:N0}"));

                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step2",
                    BackgroundColor = Color.Transparent
                };
                plusButton.Clicked += Plus_Clicked;
                // No Command is set. The bound IdProduct is carried on the button itself, where
                // the Clicked handler can reach it through the sender.
                plusButton.SetBinding(Button.CommandParameterProperty, new Binding("IdProduct"));

                var plusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    Children = { plusButton }
                };

                // Being read-only, the count can only change through the buttons; the numeric
                // keyboard setting has no effect unless the entry becomes editable.
                var countEntry = new Entry
                {
                    IsReadOnly = true,
                    TextColor = GetResourceColor("TextColor"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric
                };
                // Entry.Text binds two-way by default, but the read-only flag means no user edits
                // flow back into TedadBag.
                countEntry.SetBinding(Entry.TextProperty, new Binding("TedadBag"));

                var countLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    Children = { countEntry }
                };

                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step2",
                    BackgroundColor = Color.Transparent
                };
                minusButton.Clicked += Minus_Clicked;
                minusButton.SetBinding(Button.CommandParameterProperty, new Binding("IdProduct"));

                var minusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    Children = { minusButton }
                };

                // Three equal star columns give add, count and remove a third of the width each.
                // Each control is wrapped in a StackLayout so that it fills its column.
                var buttonsGrid = new Grid
                {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition()
                    }
                };
                buttonsGrid.Children.Add(plusLayout, 0, 0);
                buttonsGrid.Children.Add(countLayout, 1, 0);
                buttonsGrid.Children.Add(minusLayout, 2, 0);

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Spacing = 5d,
                    Children = { image, separator, nameLabel, priceLabel, buttonsGrid }
                };

                // The frame puts a 2-unit padding and a slate border around the whole card.
                return new Frame
                {
                    BorderColor = Color.FromHex("#455A64"),
                    CornerRadius = 2f,
                    Padding = new Thickness(2d),
                    Content = content
                };
            });
        }

        /// <summary>
        /// Looks up a color by key in two places. For example, if "TextColor" is defined only at
        /// application level, the page lookup fails and the application value is returned. A value
        /// under the key that is not a Color is skipped at either level.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value) && value is Color pageColor)
                return pageColor;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) && value is Color appColor)
                return appColor;
            // Color.Default leaves the control on its platform default color instead of failing
            // when the key is absent.
            return Color.Default;
        }
    }
}
