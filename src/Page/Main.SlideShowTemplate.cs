/*
 * Builds an item template where each bound item appears as a cached image from its Image property,
 * stacked inside a content view, with taps routed to TapGestureRecognizer_Tapped.
 */
using System;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{
    public partial class Main : ContentPage
    {
        private DataTemplate CreateImageItemTemplate()
        {
            // The factory runs once per created view, so each item gets its own recognizer and
            // image.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += TapGestureRecognizer_Tapped;
                // Binding to "." gives the recognizer the whole item as its context, so the tap
                // handler can reach that item.
                tapGesture.SetBinding(BindableObject.BindingContextProperty, ".");

                var image = new CachedImage
                {
                    CacheDuration = TimeSpan.FromDays(7),
                    DownsampleToViewSize = true,
                    LoadingPlaceholder = ImageSource.FromFile("GalsaNorLogo"),
                    ErrorPlaceholder = ImageSource.FromFile("GalsaNorLogo"),
                    Aspect = Aspect.Fill,
                    HeightRequest = 160d
                };
                // The path is relative to the item, so items need an Image property.
                image.SetBinding(CachedImage.SourceProperty, "Image");
                image.GestureRecognizers.Add(tapGesture);

                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(image);

                return new ContentView
                {
                    Content = layout
                };
            });
        }
    }
}
