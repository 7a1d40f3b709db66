/*
 * Builds in code the view tree for one product card: a bordered frame holding a cached image, a
 * thin divider, name and price labels, and a plus/count/minus row at the bottom. Every displayed
 * value comes from a binding against the item the card is bound to, so the card holds no data of
 * its own. Taps and clicks go to handlers on the owning Main page through the root field. That
 * field must be set before LoadDataTemplate runs, or subscribing to the events throws
 * NullReferenceException.
 */
using FFImageLoading.Forms;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{
    public partial class Main : ContentPage, INotifyPropertyChanged
    {
        private sealed partial class MostViewedTemplate
        {
            /// <summary>
            /// The page whose ClickImage, Plus_Clicked and Minus_Clicked handlers receive this
            /// card's events. It is dereferenced on every call to LoadDataTemplate.
            /// </summary>
            internal Main root;

            /// <summary>
            /// Returns a new, unshared tree on each call, so every card binds to its own item. The
            /// BindingContext set on the returned ContentView flows down to every child below.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var card = new ContentView();

                // OnIdiom picks a value per device type. For example, a phone gets width 163, a
                // tablet 190 and a desktop 250, and any other idiom falls back to Default (163).
                // Height is fixed at 285 everywhere, and the right margin of 6 separates cards
                // laid side by side.
                var frame = new Frame
                {
                    BorderColor = Color.Gray,
                    CornerRadius = 5f,
                    IsClippedToBounds = true,
                    HorizontalOptions = new OnIdiom<LayoutOptions>
                    {
                        Phone = LayoutOptions.StartAndExpand,
                        Tablet = LayoutOptions.CenterAndExpand,
                        Desktop = LayoutOptions.CenterAndExpand,
                        Default = LayoutOptions.StartAndExpand
                    },
                    VerticalOptions = new OnIdiom<LayoutOptions>
                    {
                        Phone = LayoutOptions.StartAndExpand,
                        Tablet = LayoutOptions.CenterAndExpand,
                        Desktop = LayoutOptions.CenterAndExpand,
                        Default = LayoutOptions.StartAndExpand
                    },
                    HasShadow = false,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 6, 0),
                    WidthRequest = new OnIdiom<double>
                    {
                        Phone = 163,
                        Tablet = 190,
                        Desktop = 250,
                        Default = 163
                    },
                    MinimumHeightRequest = 285,
                    HeightRequest = 285
                };

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 1
                };

                // Loading and error states share one placeholder, so a slow or failed download
                // looks the same to the user. DownsampleToViewSize decodes at the 150-unit display
                // size rather than full resolution. Aspect.Fill stretches the picture to the frame
                // and may distort it.
                var image = new CachedImage
                {
                    LoadingPlaceholder = "GalsaNorLogo",
                    ErrorPlaceholder = "GalsaNorLogo",
                    CacheDuration = TimeSpan.FromDays(7),
                    DownsampleToViewSize = true,
                    Aspect = Aspect.Fill,
                    HeightRequest = 150
                };
                image.SetBinding(CachedImage.SourceProperty, "ImageName");
                var imageTap = new TapGestureRecognizer();
                // Binding "." makes the recognizer's BindingContext the whole item, not one of its
                // properties.
                imageTap.SetBinding(BindableObject.BindingContextProperty, ".");
                imageTap.Tapped += root.ClickImage;
                image.GestureRecognizers.Add(imageTap);
                content.Children.Add(image);

                // A 0.5-high gray line separates the image from the text below it.
                content.Children.Add(new BoxView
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
                content.Children.Add(nameLabel);

                var priceLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(5, 0, 5, 5),
                    TextColor = Color.FromRgb(92, 92, 214),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // N0 adds group separators and drops decimals. For example, 1234567 shows as "🛒
                // 1,234,567" under an en-US culture; the separator follows the current culture.
                priceLabel.SetBinding(Label.TextProperty, "TotalPrice", stringFormat: "🛒 {0:N0}");
                content.Children.Add(priceLabel);

                // EndAndExpand pushes the counter row to the bottom-right of the card's remaining
                // space.
                var counterFrame = new Frame
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    BorderColor = Color.Gray,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    CornerRadius = 0f,
                    IsClippedToBounds = true
                };

                // Three equal star columns hold plus in column 0, the count in column 1 and minus
                // in column 2, so plus sits on the left.
                var counterGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    HorizontalOptions = LayoutOptions.Center
                };
                counterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                counterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                counterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                counterGrid.RowDefinitions.Add(new RowDefinition());

                var plusStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                Grid.SetColumn(plusStack, 0);
                Grid.SetRow(plusStack, 0);
                var plusButton = new Button
                {
                    ImageSource = "add_circle",
                    ClassId = "Step3",
                    BorderColor = Color.White,
                    BackgroundColor = Color.White
                };
                plusButton.Clicked += root.Plus_Clicked;
                // No Command is set on the button, so CommandParameter only carries the bound item
                // on the button.
                plusButton.SetBinding(Button.CommandParameterProperty, ".");
                plusStack.Children.Add(plusButton);
                counterGrid.Children.Add(plusStack);

                var countStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                Grid.SetColumn(countStack, 1);
                Grid.SetRow(countStack, 0);
                var countLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The count refreshes only when the item raises PropertyChanged for TedadDarBag;
                // otherwise plus and minus clicks leave the old number on screen.
                countLabel.SetBinding(Label.TextProperty, "TedadDarBag");
                countStack.Children.Add(countLabel);
                counterGrid.Children.Add(countStack);

                var minusStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White
                };
                Grid.SetColumn(minusStack, 2);
                Grid.SetRow(minusStack, 0);
                var minusButton = new Button
                {
                    ImageSource = "remove_circle",
                    ClassId = "Step3",
                    BorderColor = Color.White,
                    BackgroundColor = Color.White
                };
                // Minus mirrors plus: the same styling and a separate handler on root, with the
                // item bound the same way.
                minusButton.Clicked += root.Minus_Clicked;
                minusButton.SetBinding(Button.CommandParameterProperty, ".");
                minusStack.Children.Add(minusButton);
                counterGrid.Children.Add(minusStack);

                counterFrame.Content = counterGrid;
                content.Children.Add(counterFrame);

                // Assembly runs from the inside out: the stack goes into the frame, and the frame
                // goes into the ContentView that becomes the card.
                frame.Content = content;
                card.Content = frame;
                return card;
            }
        }
    }
}
