/*
 * Builds the Home page's item templates in code rather than XAML: a banner template that shows one
 * bound image, and a product card that stacks an image, a divider, a name, a formatted price and a
 * three-column row of plus button, count entry and minus button. Each template's factory runs once
 * per displayed item, so every item gets its own controls, and their bindings resolve against that
 * item's binding context. Both card buttons send clicks to the page's Plus_Clicked and
 * Minus_Clicked handlers and carry the item's IdProduct as CommandParameter. LookupColor supplies
 * the name label's color from resources.
 */
using FFImageLoading.Forms;
using GalsaNor.ViewModel.ApiCall;
using GalsaNor.ViewModel.System;
using GalsaNor.ViewModels.ExtraCode;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Pages.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        private DataTemplate CreateBannerTemplate()
        {
            // The lambda runs for each item shown, not once per template, so controls are never
            // shared between items.
            return new DataTemplate(() =>
            {
                var image = new Image
                {
                    HeightRequest = 170,
                    Aspect = Aspect.Fill
                };
                // "Image" is a property path on the item bound to this template, resolved when
                // that item becomes the binding context.
                image.SetBinding(Image.SourceProperty, "Image");

                var layout = new StackLayout();
                layout.Children.Add(image);
                return layout;
            });
        }

        private DataTemplate CreateProductTemplate()
        {
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    BorderColor = Color.FromRgb(69, 90, 100),
                    CornerRadius = 2f,
                    Padding = new Thickness(2)
                };

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Spacing = 5
                };

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 150
                };
                // Until the bound source has loaded, the image named GalsaNorLogo is shown in its
                // place.
                image.SetBinding(CachedImage.SourceProperty, "ImageName");
                image.LoadingPlaceholder = "GalsaNorLogo";
                content.Children.Add(image);

                var divider = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                content.Children.Add(divider);

                // The color is read once through LookupColor when each card is built, so later
                // changes to the resource do not reach cards that already exist.
                var nameLabel = new Label
                {
                    TextColor = LookupColor("TextColor"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                nameLabel.SetBinding(Label.TextProperty, "NameEn");
                content.Children.Add(nameLabel);

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromRgb(92, 92, 214),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 adds group separators and drops decimals, so a TotalPrice of 1234567 shows as
                // "🛒 1,234,567" under a culture that groups with commas.
                priceLabel.SetBinding(Label.TextProperty, new Binding("TotalPrice", stringFormat: "🛒 {0:N0}"));
                content.Children.Add(priceLabel);

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Three equal star columns split the row into thirds, holding plus, count and
                // minus in that order.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition());

                var plusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step1",
                    BackgroundColor = Color.Transparent
                };
                // Clicked does not say which item was tapped, so the handler has to read the
                // product from the bound CommandParameter.
                plusButton.Clicked += Plus_Clicked;
                plusButton.SetBinding(Button.CommandParameterProperty, "IdProduct");
                plusLayout.Children.Add(plusButton);
                grid.Children.Add(plusLayout, 0, 0);

                var countLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                var countEntry = new Entry
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric
                };
                // Entry.Text binds two-way by default, so a value typed here is written back to
                // the item's TedadBag property.
                countEntry.SetBinding(Entry.TextProperty, "TedadBag");
                countLayout.Children.Add(countEntry);
                grid.Children.Add(countLayout, 1, 0);

                var minusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step1",
                    BackgroundColor = Color.Transparent
                };
                minusButton.Clicked += Minus_Clicked;
                minusButton.SetBinding(Button.CommandParameterProperty, "IdProduct");
                minusLayout.Children.Add(minusButton);
                grid.Children.Add(minusLayout, 2, 0);

                content.Children.Add(grid);

                frame.Content = content;
                return frame;
            });
        }

        /// <summary>
        /// Looks in the page's own resources first, then in the application's, and returns
        /// Color.Default when neither has the key; the cast throws InvalidCastException if the
        /// value found under the key is not a Color.
        /// </summary>
        private Color LookupColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (Color)value;
            // This check guards against Application.Current being null when no application
            // instance is set.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return (Color)value;
            return Color.Default;
        }
    }
}
