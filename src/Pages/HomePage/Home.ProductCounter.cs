/*
 * Builds the card shown for each product in a list and handles the plus and minus buttons that
 * change how many of that product are in the shopping bag. CreateProductTemplate returns a
 * DataTemplate whose views bind to a product item, and it wires each card's buttons to
 * Plus_Clicked and Minus_Clicked. The handlers read the current count from an Entry found by name
 * and call MojavezApi to change the count on the server. When the count is above zero, that call
 * is awaited before the text changes, so an exception from it leaves the displayed count as it
 * was. Every exception in the handlers, including a failed number conversion, is caught and shown
 * as a toast with its full text.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using GalsaNor.Config;
using GalsaNor.Plugin;
using GalsaNor.RestAPI;
using GalsaNor.ViewModel;
using GalsaNor.ViewModel.System;
using Switch = GalsaNor.ViewModel.System.Switch;
using Timer = System.Timers.Timer;
using GalsaNor.Pages.Product;

namespace GalsaNor.Pages.HomePage
{
    public partial class Home : ContentPage
    {
        public Home()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The template's factory runs once per displayed item, so each product card gets its own
        /// views and button subscriptions; the handlers are instance methods, so they act on this
        /// page.
        /// </summary>
        private DataTemplate CreateProductTemplate()
        {
            return new DataTemplate(() =>
            {
                // The image is cropped to fill a 150-unit-tall area, and the logo placeholder
                // shows until the bound ImageName source loads.
                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 150
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageName");
                image.LoadingPlaceholder = "GalsaNorLogo";

                var line = new BoxView
                {
                    Color = Color.Gray,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                object textColor;
                // A TextColor resource on the page wins; only when the page lacks one is the
                // application-wide resource used, and the cast below expects the value found to be
                // a Color.
                if (!Resources.TryGetValue("TextColor", out textColor))
                    textColor = Application.Current.Resources["TextColor"];

                var name = new Label
                {
                    TextColor = (Color)textColor,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                name.SetBinding(Label.TextProperty, "NameEn");

                var price = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.FromHex("#5C5CD6"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 formats the bound total with group separators and no decimals, so 1250000
                // shows as 1,250,000 under a comma-grouping culture, after the cart symbol.
                price.SetBinding(Label.TextProperty, "TotalPrice", stringFormat: "🛒 {0:N0}");

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Three star-width columns split the row evenly, with plus on the left, the count
                // in the middle and minus on the right.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition());

                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step4",
                    BackgroundColor = Color.Transparent
                };
                plusButton.Clicked += Plus_Clicked;
                // The product id is bound as the command parameter, but the click handlers take
                // the product code from the count Entry's ClassId.
                plusButton.SetBinding(Button.CommandParameterProperty, "IdProduct");

                var plusPanel = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                plusPanel.Children.Add(plusButton);
                Grid.SetColumn(plusPanel, 0);
                Grid.SetRow(plusPanel, 0);
                grid.Children.Add(plusPanel);

                // The count is read-only, so it changes only through the plus and minus buttons.
                var tedad = new Entry
                {
                    IsReadOnly = true,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Keyboard = Keyboard.Numeric
                };
                tedad.SetBinding(Entry.TextProperty, "TedadBag");

                var tedadPanel = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                tedadPanel.Children.Add(tedad);
                Grid.SetColumn(tedadPanel, 1);
                Grid.SetRow(tedadPanel, 0);
                grid.Children.Add(tedadPanel);

                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step4",
                    BackgroundColor = Color.Transparent
                };
                minusButton.Clicked += Minus_Clicked;
                minusButton.SetBinding(Button.CommandParameterProperty, "IdProduct");

                var minusPanel = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent
                };
                minusPanel.Children.Add(minusButton);
                Grid.SetColumn(minusPanel, 2);
                Grid.SetRow(minusPanel, 0);
                grid.Children.Add(minusPanel);

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Spacing = 5
                };
                content.Children.Add(image);
                content.Children.Add(line);
                content.Children.Add(name);
                content.Children.Add(price);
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

        private async void Plus_Clicked(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                // The count Entry is looked up by the name Tedad inside the button's parent, which
                // is cast to Product.CartStructure; its ClassId carries the product code.
                var TedadBag = ((Product.CartStructure)btn.Parent).FindByName<Entry>("Tedad");
                // A null or zero count means the product is not yet in the bag. The Entry is set
                // to 1 and a success alert is shown, with no API call made.
                if (TedadBag.Text == "0" || TedadBag.Text == null)
                {
                    CallPanel.alert_normal("محصول مورد نظر شما به سبد خرید اضاﻓﻪ شد.", "success", PublicMojavez.theme);
                    TedadBag.Text = "1"; return;
                }

                // Convert.ToInt16 throws on a non-numeric ClassId or one outside -32768 to 32767;
                // the catch below turns that into a toast.
                await MojavezApi.incTeadadBag(Convert.ToInt16(TedadBag.ClassId) /*کد محصول*/);
                // This runs only after the server call completes, so a count of 3 becomes 4.
                TedadBag.Text = (Convert.ToInt16(TedadBag.Text) + 1).ToString();
                ((Entry)this.FindByName("SearchBagDetail")).Focus();
            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }
        private async void Minus_Clicked(object sender, EventArgs e)
        {
            try
            {
                var btn = (Button)sender;
                var TedadBag = ((Product.CartStructure)btn.Parent).FindByName<Entry>("Tedad");
                // At zero or empty there is nothing to remove, so the text is set to 0 and nothing
                // is sent.
                if (TedadBag.Text == "0" || TedadBag.Text == null) { TedadBag.Text = "0"; return; }
                // Counts above 1 are decremented on the server first and then locally further
                // down, so 4 becomes 3.
                if (TedadBag.Text != "1")
                    await MojavezApi.decTeadadBag(
                    Convert.ToInt16(TedadBag.ClassId));/*کد محصول*/
                else
                {
                    // At exactly 1, removing the last unit deletes the product from the bag, so
                    // the user is asked first; declining leaves the count at 1.
                    bool answer = await DisplayAlert("عزیز من آیا مایلید از سبد خرید حذف شود؟", "", "بله عزیزم", "خیرحذف نشه");
                    if (answer)
                    {
                        // The product is deleted from the latest bag id, and the count is reset.
                        // Then, if a ListBag list exists on the page, it is reloaded filtered by
                        // the current SearchBagDetail text.
                        await MojavezApi.DeleteBagProduct(BagApi.get_latest_id_bag(),
                            Convert.ToInt16(TedadBag.ClassId));
                        TedadBag.Text = "0";
                        ListView CurrentList = (ListView)this.FindByName("ListBag");
                        if (CurrentList != null)
                            await BagApi.get_all(BagApi.get_latest_id_bag(),
                                ((Entry)this.FindByName("SearchBagDetail")).Text,
                                CurrentList, null);
                        return;
                    }
                    return;
                }
                TedadBag.Text = (Convert.ToInt16(TedadBag.Text) - 1).ToString();
                ((Entry)this.FindByName("SearchBagDetail")).Focus();
            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }
    }
}
