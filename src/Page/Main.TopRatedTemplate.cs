/*
 * Builds, in code, the card that shows one product item: a bordered frame holding a cached
 * picture, the item's name, its price and a row of plus button, count and minus button. Every
 * binding reads from the item that becomes the card's binding context, and the tap recognizer and
 * both buttons bind that same item so ClickImage, Plus_Clicked and Minus_Clicked receive it
 * through their sender. Frame alignment and width depend on the device idiom, read when the card
 * is built.
 */
using FFImageLoading.Forms;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Net.Http;
using GalsaNor.Services;

namespace GalsaNor.Page
{
    public partial class Main : Xamarin.Forms.ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Each call creates a new control tree with its own recognizer and button subscriptions,
        /// so nothing is shared between cards; the result is typed as object but is always a
        /// ContentView.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Tablet and Desktop count as large: there the card is centred in its slot, otherwise
            // it sits at the start; the width is picked separately below.
            bool isLargeIdiom = Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet
                || Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Desktop;

            // Binding BindingContext to "." ties the recognizer to the whole item, so the sender
            // passed to ClickImage carries that item as its BindingContext.
            var imageTap = new Xamarin.Forms.TapGestureRecognizer();
            imageTap.SetBinding(Xamarin.Forms.BindableObject.BindingContextProperty, new Xamarin.Forms.Binding("."));
            imageTap.Tapped += ClickImage;

            // Loading and error placeholders are the same image, so a failed download looks like
            // one still loading; files stay cached for seven days and are downsampled to the view
            // size, and Aspect.Fill may stretch the picture unevenly to fill the 150-unit height.
            var image = new FFImageLoading.Forms.CachedImage()
            {
                LoadingPlaceholder = "GalsaNorLogo",
                ErrorPlaceholder = "GalsaNorLogo",
                CacheDuration = TimeSpan.FromDays(7),
                DownsampleToViewSize = true,
                Aspect = Xamarin.Forms.Aspect.Fill,
                HeightRequest = 150,
                GestureRecognizers =
                {
                    imageTap
                }
            };
            // The picture source is taken from the item's ImageName value.
            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding("ImageName"));

            var nameLabel = new Xamarin.Forms.Label
            {
                Margin = new Xamarin.Forms.Thickness(5, 0, 5, 5),
                FontSize = 14,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand
            };
            // The name shown is the item's NameEn value.
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("NameEn"));

            var priceLabel = new Xamarin.Forms.Label
            {
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                Margin = new Xamarin.Forms.Thickness(5, 0, 5, 5),
                TextColor = Xamarin.Forms.Color.FromHex("#5C5CD6"),

                VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand
            };
            // N0 formats with group separators and no decimals in the current culture, so under an
            // en-US culture a TotalPrice of 1250000 is shown as "🛒 1,250,000".
            priceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("TotalPrice", stringFormat: "🛒 {0:N0}"));

            // White border and background make the button blend with the white cell behind it;
            // both buttons share the ClassId "Step4".
            var plusButton = new Xamarin.Forms.Button
            {
                ImageSource = "add_circle",
                ClassId = "Step4",
                BorderColor = Xamarin.Forms.Color.White,
                BackgroundColor = Xamarin.Forms.Color.White
            };
            // No Command is set, so CommandParameter only carries the bound item, which
            // Plus_Clicked can read from the sender button.
            plusButton.SetBinding(Xamarin.Forms.Button.CommandParameterProperty, new Xamarin.Forms.Binding("."));
            plusButton.Clicked += Plus_Clicked;

            var countLabel = new Xamarin.Forms.Label
            {
                FontSize = 18,
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
            };
            // The count between the buttons comes from the item's TedadDarBag and only refreshes
            // if the item raises a change notification for it.
            countLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("TedadDarBag"));

            var minusButton = new Xamarin.Forms.Button
            {
                ImageSource = "remove_circle",
                ClassId = "Step4",
                BorderColor = Xamarin.Forms.Color.White,
                BackgroundColor = Xamarin.Forms.Color.White
            };
            // Same pattern as the plus button: the item rides on CommandParameter for
            // Minus_Clicked.
            minusButton.SetBinding(Xamarin.Forms.Button.CommandParameterProperty, new Xamarin.Forms.Binding("."));
            minusButton.Clicked += Minus_Clicked;

            // The outer frame has a fixed height of 285 and a width of 190 on tablets, 250 on
            // desktops and 163 on every other idiom; the right margin of 6 spaces neighbouring
            // cards.
            return new Xamarin.Forms.ContentView

            {
                Content = new Xamarin.Forms.Frame
                {
                    BorderColor = Xamarin.Forms.Color.Gray,
                    CornerRadius = 5,
                    IsClippedToBounds = true,
                    HorizontalOptions = isLargeIdiom ? Xamarin.Forms.LayoutOptions.CenterAndExpand : Xamarin.Forms.LayoutOptions.StartAndExpand,
                    VerticalOptions = isLargeIdiom ? Xamarin.Forms.LayoutOptions.CenterAndExpand : Xamarin.Forms.LayoutOptions.StartAndExpand,
                    HasShadow = false,
                    Padding = 0,
                    Margin = new Xamarin.Forms.Thickness(0, 0, 6, 0),
                    WidthRequest = Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet ? 190
                        : Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Desktop ? 250 : 163,
                    MinimumHeightRequest = 285,
                    HeightRequest = 285,
                    Content = new Xamarin.Forms.StackLayout
                    {
                        Orientation = Xamarin.Forms.StackOrientation.Vertical,
                        HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                        VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand,
                        Spacing = 1,
                        Children =
                        {
                            image,
                            new Xamarin.Forms.BoxView()
                            {
                                Color = Xamarin.Forms.Color.Gray,
                                HeightRequest = 0.5,
                                HorizontalOptions=Xamarin.Forms.LayoutOptions.FillAndExpand

                            },
                            nameLabel,
                            priceLabel,
                            new Xamarin.Forms.Frame
                            {
                                Padding=0,
                                Margin=0,
                                BorderColor=Xamarin.Forms.Color.Gray,
                                VerticalOptions=Xamarin.Forms.LayoutOptions.EndAndExpand,
                                HorizontalOptions=Xamarin.Forms.LayoutOptions.EndAndExpand,
                                CornerRadius=0,
                                IsClippedToBounds=true,
                                Content = new Xamarin.Forms.Grid
                                {
                                    ColumnSpacing=0,
                                    RowSpacing=0,
                                    HorizontalOptions=Xamarin.Forms.LayoutOptions.Center,
                                    ColumnDefinitions ={
                                    new Xamarin.Forms.ColumnDefinition{ Width = new Xamarin.Forms.GridLength(1,Xamarin.Forms.GridUnitType.Star) },
                                    new Xamarin.Forms.ColumnDefinition{ Width = new Xamarin.Forms.GridLength(1,Xamarin.Forms.GridUnitType.Star) },
                                    new Xamarin.Forms.ColumnDefinition{ Width = new Xamarin.Forms.GridLength(1,Xamarin.Forms.GridUnitType.Star) }
                                },
                                    RowDefinitions ={
                                    new Xamarin.Forms.RowDefinition
                                    {
                                        // One star row and three equal star columns give the plus,
                                        // count and minus cells a third of the width each.
                                        Height =new Xamarin.Forms.GridLength(1,Xamarin.Forms.GridUnitType.Star),
                                    }
                                },
                                    Children ={
                                    {
                                        new Xamarin.Forms.StackLayout
                                        {
                                            // Each cell is wrapped in a white StackLayout centred
                                            // in its grid cell; the two numbers after it are
                                            // column then row, so plus lands in column 0.
                                            HorizontalOptions=Xamarin.Forms.LayoutOptions.Center,
                                            VerticalOptions=Xamarin.Forms.LayoutOptions.Center,
                                            BackgroundColor=Xamarin.Forms.Color.White,
                                            Children =
                                            {
                                                plusButton
                                            }
                                        },
                                        0, 0
                                    },
                                    {
                                        new Xamarin.Forms.StackLayout
                                        {
                                            // The count goes in column 1, between the two buttons.
                                            HorizontalOptions=Xamarin.Forms.LayoutOptions.Center,
                                            VerticalOptions=Xamarin.Forms.LayoutOptions.Center,
                                            BackgroundColor=Xamarin.Forms.Color.White,
                                            Children =
                                            {
                                                countLabel
                                            }
                                        },
                                        1, 0
                                    },
                                    {
                                        new Xamarin.Forms.StackLayout
                                        {
                                            // Minus goes in column 2, the last column of the
                                            // single row.
                                            HorizontalOptions=Xamarin.Forms.LayoutOptions.Center,
                                            VerticalOptions=Xamarin.Forms.LayoutOptions.Center,
                                            BackgroundColor=Xamarin.Forms.Color.White,
                                            Children =
                                            {
                                                minusButton
                                            }
                                        },
                                        2, 0
                                    }

                                }
                                }

                            }

                        }
                    }
                }
            };
        }
    }
}
