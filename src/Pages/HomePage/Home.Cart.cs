/*
 * Keeps this home page's product lists in step with the shopping cart and lets the user change
 * cart quantities from them. Each time the page appears it loads the cart through BLL, shows the
 * cart's item count as a badge on the first toolbar item, and copies each cart line's Tedad onto
 * the TedadBag of matching products in the five Step lists. It also listens for a "RefreshBag"
 * message while it is visible. The plus and minus handlers call BLL to change a product's
 * quantity, reload the cart, and show a toast with the new count or an error.
 */
using MagicGradients;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalsaNor.Control;
using GalsaNor.Plugin;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static GalsaNor.Services.Enums;

namespace GalsaNor.Pages.HomePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        /// <summary>
        /// Number of lines in Cart after the last refresh, shown as the toolbar badge text.
        /// </summary>
        int MyValue = 0;
        /// <summary>
        /// Latest cart contents from BLL. It is replaced on every refresh, and the handlers read it
        /// afterwards for the server's current quantities.
        /// </summary>
        List<ShoppingCartViewModel> Cart = new List<ShoppingCartViewModel>();
        private HamePageMultiViewModel Model { get; set; }
       
        public Home()
        {
            InitializeComponent();
           
                this.BindingContext = Model = new HamePageMultiViewModel();
          
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Pairs with the subscription made in OnAppearing, so repeated appearances do not
            // stack extra "RefreshBag" handlers.
            MessagingCenter.Unsubscribe<App>(Xamarin.Forms.Application.Current, "RefreshBag");
        }

        protected override void OnAppearing()
        {          
            base.OnAppearing();
            try
            {
               
                // Not awaited. RefreshShopingCart catches and reports its own errors, so this
                // catch only sees failures from subscribing.
                RefreshShopingCart();
                MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "RefreshBag", (sender) =>
                 {
                     RefreshShopingCart();
                 });
            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }

        private async void MenuItem1_Clicked(object sender, EventArgs e)
        {
            if (!App.model.Status) return;
           
          
        }
        /// <summary>
        /// Reloads the cart, updates the badge and then the per-product TedadBag values. Callers
        /// that await it can read Cart afterwards.
        /// </summary>
        private async Task RefreshShopingCart()
        {
            try
            {
                Cart = await BLL.GetListProductShopingCart();
                MyValue = Cart.Count;
                var xx = this.ToolbarItems.ToList();
                // Only the first toolbar item gets the badge. With no toolbar items,
                // FirstOrDefault passes null to the service.
                DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, xx.FirstOrDefault(), $"{MyValue}", Color.Red, Color.White);
                FixBagToListTedad();
            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }
        /// <summary>
        /// Rebuilds TedadBag on every product in Step1 to Step5 from Cart, so the page shows how
        /// many of each product are in the bag.
        /// </summary>
        void FixBagToListTedad()
        {
            try
            {
                var Mdl = this.BindingContext as HamePageMultiViewModel;
                // All counts are reset to zero first, so products removed from the cart since the
                // last refresh drop back to 0 instead of keeping an old value.
                foreach (var item in Mdl.Step1)
                {
                    item.TedadBag = 0;
                }
                foreach (var item in Mdl.Step2)
                {
                    item.TedadBag = 0;
                }
                foreach (var item in Mdl.Step3)
                {
                    item.TedadBag = 0;
                }
                foreach (var item in Mdl.Step4)
                {
                    item.TedadBag = 0;
                }
                foreach (var item in Mdl.Step5)
                {
                    item.TedadBag = 0;
                }
                // A product can appear in more than one Step list, and every match is updated. If
                // Cart holds two lines with the same IdProduct, the later line's Tedad wins.
                if (Cart.Any())
                {
                    foreach (var item in Cart)
                    {
                        foreach (var i in Mdl.Step1.Where(v => v.IdProduct == item.IdProduct).ToList())
                        {
                            i.TedadBag = item.Tedad;
                        }
                        foreach (var i in Mdl.Step2.Where(v => v.IdProduct == item.IdProduct).ToList())
                        {
                            i.TedadBag = item.Tedad;
                        }
                        foreach (var i in Mdl.Step3.Where(v => v.IdProduct == item.IdProduct).ToList())
                        {
                            i.TedadBag = item.Tedad;
                        }
                        foreach (var i in Mdl.Step4.Where(v => v.IdProduct == item.IdProduct).ToList())
                        {
                            i.TedadBag = item.Tedad;
                        }
                        foreach (var i in Mdl.Step5.Where(v => v.IdProduct == item.IdProduct).ToList())
                        {
                            i.TedadBag = item.Tedad;
                        }

                    }
                }
                // Reassigns the same model instance that was read above.
                this.BindingContext = Mdl;
            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }
      
        private async void Plus_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!App.model.Status) return;
                var Mdl = this.BindingContext as HamePageMultiViewModel;
                var bt = (Button)sender;
                // The button's CommandParameter must be a boxed decimal product id. Any other type
                // throws here, and the catch shows the error as a toast.
                decimal IdProduct = (decimal)bt.CommandParameter;
                int Number = 0;
                string NameEn = "";
                // ClassId says which Step list holds the product, and the product's NameEn is used
                // only for toast text. First throws if the id is missing from that list. An
                // unmatched ClassId leaves NameEn empty.
                if (bt.ClassId == "Step1")
                {
                    NameEn = Mdl.Step1.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step2")
                {
                    NameEn = Mdl.Step2.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step3")
                {
                    NameEn = Mdl.Step3.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step4")
                {
                    NameEn = Mdl.Step4.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step5")
                {
                    NameEn = Mdl.Step5.First(b => b.IdProduct == IdProduct).NameEn;
                }
                // Adds one unit. When the call fails, its Body is shown and the cart is reloaded
                // so the page matches the server again.
                var Res = await BLL.AddToCart(IdProduct, 1, 1);
                if (!Res.Status)
                {
                    DependencyService.Get<Toast>().Show(NameEn + "\n" + Res.Body);
                    RefreshShopingCart();
                    return;
                }
                await RefreshShopingCart();
                // Reads the quantity the server now holds, not a local sum. Example: with 2 in the
                // cart, a successful add makes the toast report 3. Throws if the product is
                // missing from the reloaded cart.
                Number = Cart.First(b => b.IdProduct == IdProduct).Tedad;
                DependencyService.Get<Toast>().Show(NameEn + Environment.NewLine + "تعداد (" + Number.ToString() + ") به سبد خرید شما اضاف شد");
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
                if (!App.model.Status) return;
                var Mdl = this.BindingContext as HamePageMultiViewModel;
                var bt = (Button)sender;
                decimal IdProduct = (decimal)bt.CommandParameter;
                int Number = 0;
                string NameEn = "";
                if (bt.ClassId == "Step1")
                {
                    NameEn = Mdl.Step1.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step2")
                {
                    NameEn = Mdl.Step2.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step3")
                {
                    NameEn = Mdl.Step3.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step4")
                {
                    NameEn = Mdl.Step4.First(b => b.IdProduct == IdProduct).NameEn;
                }
                if (bt.ClassId == "Step5")
                {
                    NameEn = Mdl.Step5.First(b => b.IdProduct == IdProduct).NameEn;
                }

                // Only products already in the cart are changed. Otherwise the page just reloads
                // the cart.
                if (Cart.Any(b => b.IdProduct == IdProduct))
                {
                    // Example: Tedad 3 gives Number 2, which is sent to AddToCart with 0 as its
                    // last argument. Tedad 1 gives Number 0, which deletes the product's cart line
                    // instead.
                    Number = Math.Abs(Cart.First(b => b.IdProduct == IdProduct).Tedad) - 1;
                    if (Number == 0)
                    {
                        var Res = await BLL.ShoppingCartDetailDeleteProduct(IdProduct);
                        if (!Res.Status)
                        {
                            DependencyService.Get<Toast>().Show(NameEn + "\n" + Res.Body);
                            RefreshShopingCart();
                            return;
                        }
                    }
                    else
                    {
                        var Res = await BLL.AddToCart(IdProduct, Number, 0);
                        if (!Res.Status)
                        {
                            DependencyService.Get<Toast>().Show(NameEn + "\n" + Res.Body);
                            RefreshShopingCart();
                            return;
                        }
                    }
                    await RefreshShopingCart();
                    // After reloading, a product no longer in Cart counts as 0. That selects the
                    // removal toast rather than the quantity toast.
                    if (Cart.Any(b => b.IdProduct == IdProduct)) Number = Cart.First(b => b.IdProduct == IdProduct).Tedad; else Number = 0;
                    if (!(Number > 0)) DependencyService.Get<Toast>().Show(NameEn + Environment.NewLine + "از سبد خرید شما حذف شد"); else DependencyService.Get<Toast>().Show(NameEn + Environment.NewLine + "تعداد (" + Number.ToString() + ") به سبد خرید شما اضاف شد");
                }
                else
                {
                    RefreshShopingCart();
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }
    }
}
