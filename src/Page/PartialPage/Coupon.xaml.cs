/*
 * Fetches discount coupons each time the tabbed page appears, then splits them by active flag into
 * two lists.
 */
using System;
using System.Linq;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page.PartialPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Coupon : TabbedPage
    {
        /// <summary>
        /// Opens on the second tab, so the XAML must define at least two child pages.
        /// </summary>
        public Coupon() { InitializeComponent(); CurrentPage = Children[1]; }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var result = await GalsaNor.Services.BLL.DiscountCoupon();
            // One fetched result fills both lists: active coupons go to Itm2, inactive ones to
            // Itm1.
            Itm2.ItemsSource = result.Where(v => v.IsActive == true).ToList();
            Itm1.ItemsSource = result.Where(v => v.IsActive == false).ToList();
        }
    }
}
