/*
 * Runs the home page's cart and navigation events. Each time the page appears it binds a fresh
 * HamePageMultiViewModel, and the plus and minus handlers later read that model back through
 * BindingContext, so OnAppearing must have run before a button is pressed. Both cart handlers
 * check App.model.Status first, then call BLL for the button's product. They write the resulting
 * TedadDarBag value into the matching item of one of five lists, Step1 to Step5, chosen by the
 * button's ClassId. Results and errors are reported through the Toast dependency service.
 */
using FFImageLoading.Forms;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GalsaNor.Page;
using GalsaNor.Plugin;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{
    public partial class Main : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Replaced every time the page appears; the cart handlers reach the model through
        /// BindingContext, not through this property.
        /// </summary>
        public HamePageMultiViewModel Mdl { get; set; }
        protected override void OnAppearing()
        {
            // A new model is built on each appearance, so TedadDarBag values written by the cart
            // handlers into the previous model are not kept in this object.
            Mdl = new HamePageMultiViewModel();
            base.OnAppearing();

            // Set after base.OnAppearing; the handlers below cast BindingContext back to
            // HamePageMultiViewModel.
            BindingContext = Mdl;
        }
        private void SearchBar_Focused(object sender, FocusEventArgs e)
        {
            // Not awaited, and a modal search page is pushed each time the search bar gains focus.
            Navigation.PushModalAsync(new GalsaNor.Page.Searchbar.SearchBarTotal());
        }
       
        private async void Plus_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When Status is false, a toast is shown and the shell navigates to the profile
                // route; the cart is not touched.
                if (App.model.Status == false)
                {
                     DependencyService.Get<Toast>().Show("ابتدا به برنامه ورود کنید");
                    await (Application.Current.MainPage as Shell).GoToAsync("//tabbar/tab/profile");
                    return;

                }
                var bt = (Button)sender;
                // CommandParameter carries the product row, while ClassId tells which of the five
                // Step lists the row belongs to.
                var pro = bt.CommandParameter as HomePageViewModel;

              // The displayed value comes from the TedadProduct that AddToCart returns, not from a
              // local increment. For example, if the call reports 3, the row shows 3 even if it
              // showed 1 before.
              var Res=await  BLL.AddToCart(pro.IdProduct, 1, 1);
                if (!Res.Status)
                {
                    DependencyService.Get<Toast>().Show( pro.NameEn + "\n" + Res.Body);
                    return;
                }
                var Stp = BindingContext as HamePageMultiViewModel;
                // Each branch looks up the item by IdProduct with First, which throws when no item
                // matches; the catch below shows that as a toast. A ClassId outside Step1 to Step5
                // updates no row, but the success toast still runs.
                if (bt.ClassId=="Step1")
                {
                    var Itm=   Stp.Step1.First(b => b.IdProduct == pro.IdProduct);
                    Itm.TedadDarBag = Res.TedadProduct;

                }
                if (bt.ClassId == "Step2")
                {
                    var Itm = Stp.Step2.First(b => b.IdProduct == pro.IdProduct);
                    Itm.TedadDarBag = Res.TedadProduct;
                }
                if (bt.ClassId == "Step3")
                {
                    var Itm = Stp.Step3.First(b => b.IdProduct == pro.IdProduct);
                    Itm.TedadDarBag = Res.TedadProduct;
                }
                if (bt.ClassId == "Step4")
                {
                    var Itm = Stp.Step4.First(b => b.IdProduct == pro.IdProduct);
                    Itm.TedadDarBag = Res.TedadProduct;
                }
                if (bt.ClassId == "Step5")
                {
                    var Itm = Stp.Step5.First(b => b.IdProduct == pro.IdProduct);
                    Itm.TedadDarBag = Res.TedadProduct;
                }
                  
                BindingContext = Stp;
                DependencyService.Get<Toast>().Show(pro.NameEn + System.Environment.NewLine + "تعداد (" + Res.TedadProduct + ") به سبد خرید شما اضاف شد");

            }
            catch (Exception ex)
            {
                // Any exception, including a failed lookup or cast, is shown to the user as its
                // full text.
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }

        private async void Minus_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (App.model.Status == false)
                {
                    DependencyService.Get<Toast>().Show("ابتدا به برنامه ورود کنید");
                    await (Application.Current.MainPage as Shell).GoToAsync("//tabbar/tab/profile");

                    return;

                }
                var bt = (Button)sender;
                var pro = bt.CommandParameter as HomePageViewModel;
                // A row at 0 has nothing to remove, so the handler returns without calling BLL.
                if (pro.TedadDarBag == 0)
                {
                    return;
                }
                // At exactly 1, the product is deleted from the cart through the delete call
                // instead of being lowered with AddToCart.
                if (pro.TedadDarBag == 1)
                {
                    // On failure, only the Body message is shown and every row keeps its value.
                    var Res2 = await BLL.ShoppingCartDetailDeleteProduct(pro.IdProduct);
                    if (!Res2.Status)
                    {
                        DependencyService.Get<Toast>().Show( pro.NameEn + "\n" + Res2.Body);


                    }
                    else
                    {
                        var Stp = BindingContext as HamePageMultiViewModel;
                        if (bt.ClassId == "Step1")
                        {
                            var Itm = Stp.Step1.First(b => b.IdProduct == pro.IdProduct);
                            // Set to 0 directly because only Status and Body of the delete result
                            // are used here.
                            Itm.TedadDarBag = 0;

                        }
                        if (bt.ClassId == "Step2")
                        {
                            var Itm = Stp.Step2.First(b => b.IdProduct == pro.IdProduct);
                            Itm.TedadDarBag = 0;
                        }
                        if (bt.ClassId == "Step3")
                        {
                            var Itm = Stp.Step3.First(b => b.IdProduct == pro.IdProduct);
                            Itm.TedadDarBag = 0;
                        }
                        if (bt.ClassId == "Step4")
                        {
                            var Itm = Stp.Step4.First(b => b.IdProduct == pro.IdProduct);
                            Itm.TedadDarBag = 0;
                        }
                        if (bt.ClassId == "Step5")
                        {
                            var Itm = Stp.Step5.First(b => b.IdProduct == pro.IdProduct);
                            Itm.TedadDarBag = 0;
                        }

                        BindingContext = Stp;
                        DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res2.Body);
                    }

                }
                else
                {

                    // Lowers the quantity through AddToCart with the current value minus one and a
                    // third argument of 0, where Plus_Clicked passes 1. For example, at
                    // TedadDarBag 4 this sends 3, and the row then shows whatever TedadProduct
                    // comes back.
                    var Res = await BLL.AddToCart(pro.IdProduct, pro.TedadDarBag - 1,0);
                    if (!Res.Status)
                    {
                        DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res.Body);
                        return;
                    }
                    var Stp = BindingContext as HamePageMultiViewModel;
                    if (bt.ClassId == "Step1")
                    {
                        var Itm = Stp.Step1.First(b => b.IdProduct == pro.IdProduct);
                        Itm.TedadDarBag = Res.TedadProduct;

                    }
                    if (bt.ClassId == "Step2")
                    {
                        var Itm = Stp.Step2.First(b => b.IdProduct == pro.IdProduct);
                        Itm.TedadDarBag = Res.TedadProduct;
                    }
                    if (bt.ClassId == "Step3")
                    {
                        var Itm = Stp.Step3.First(b => b.IdProduct == pro.IdProduct);
                        Itm.TedadDarBag = Res.TedadProduct;
                    }
                    if (bt.ClassId == "Step4")
                    {
                        var Itm = Stp.Step4.First(b => b.IdProduct == pro.IdProduct);
                        Itm.TedadDarBag = Res.TedadProduct;
                    }
                    if (bt.ClassId == "Step5")
                    {
                        var Itm = Stp.Step5.First(b => b.IdProduct == pro.IdProduct);
                        Itm.TedadDarBag = Res.TedadProduct;
                    }

                    BindingContext = Stp;
                    // A returned TedadProduct of 0 shows the removed-from-cart message; any
                    // positive count shows the count message instead.
                    if (Res.TedadProduct > 0)
                        DependencyService.Get<Toast>().Show(pro.NameEn + System.Environment.NewLine + "تعداد (" + Res.TedadProduct + ") به سبد خرید شما اضاف شد");
                    else
                           DependencyService.Get<Toast>().Show(pro.NameEn + System.Environment.NewLine + "از سبد خرید شما حذف شد");

                }

            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            var ima = (CachedImage)sender;
            var itm = ima.BindingContext as SlideShowViewModel;

        }
        async void ClickImage(object sender, EventArgs eventArgs)
        {
            var image = (CachedImage)sender;
            var mdl = image.BindingContext as HomePageViewModel;
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
        }
    }
}
