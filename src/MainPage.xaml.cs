/*
 * Shell root page that opens on the fourth tab and asks for confirmation before exiting on a back
 * press.
 */
using System;
using GalsaNor.Page;

namespace GalsaNor
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class MainPage : Xamarin.Forms.Shell
    {        
        public MainPage()
        {
            InitializeComponent();
            // Items is zero-based, so index 3 selects the fourth tab; fewer than four items would
            // throw.
            rootTabbar.CurrentItem = rootTabbar.Items[3];
        }

        protected override bool OnBackButtonPressed()
        {
            // The dialog is awaited asynchronously, so returning true consumes the back press at
            // once; the process is killed only if the first button is chosen.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                if (await DisplayAlert("خروج", "مایل به خروج هستید؟", "بله", "خیر"))
                {
                    base.OnBackButtonPressed();
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            });
            return true;
        }
    }
}
