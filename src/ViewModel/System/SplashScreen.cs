/*
 * Builds a right-to-left splash page in code, with the navigation bar hidden, a centered 100 by
 * 100 logo and a caption pinned to the bottom on a dark background. When the page appears, the
 * logo grows in three one-second steps.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.ViewModel.System
{
    public class SplashScreen : ContentPage
    {
        Image splashImage;
        public SplashScreen()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var absoluteLayout = new AbsoluteLayout
            {
                FlowDirection = FlowDirection.RightToLeft
            };

            splashImage = new Image
            {

                Source = "GalsaNorLogo.png",
                WidthRequest = 100,
                HeightRequest = 100
            };
            AbsoluteLayout.SetLayoutFlags(splashImage,
                AbsoluteLayoutFlags.PositionProportional);
            // Proportional position 0.5, 0.5 centers the auto-sized image both horizontally and
            // vertically.
            AbsoluteLayout.SetLayoutBounds(splashImage,
                new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            absoluteLayout.Children.Add(splashImage);
            Label Lable_splashImage = new Label()
            {
                Text = "بازیکده نمونه" + "\n" + "©1394",
                TextColor = Color.Yellow,
                FontSize = 14,
                FlowDirection = FlowDirection.RightToLeft

            };
            // With the All flag every bound is a fraction of the layout: centered horizontally, on
            // the bottom edge, half the page wide and a tenth of it high.
            AbsoluteLayout.SetLayoutBounds(Lable_splashImage, new Rectangle(0.5, 1, .5, .1));
            AbsoluteLayout.SetLayoutFlags(Lable_splashImage, AbsoluteLayoutFlags.All);

            absoluteLayout.Children.Add(Lable_splashImage);




            absoluteLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            absoluteLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            this.BackgroundColor = Color.FromHex("#212121");
            this.Content = absoluteLayout;


        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Scale starts at 1, so this first step holds the size for a second before growing to
            // 1.5 and then 2, which draws the 100 by 100 logo at 200 by 200.
            await splashImage.ScaleTo(1, 1000);

            await splashImage.ScaleTo(1.5, 1000, Easing.Linear);

            await splashImage.ScaleTo(2, 1000, Easing.Linear);
        }
    }
}
