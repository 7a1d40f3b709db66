/*
 * Shows the cart's lines and lets the user raise or lower a quantity, remove a line or empty the
 * cart. Each time the page appears it fetches the cart from BLL and rebinds it. Each button
 * handler calls one BLL cart operation and shows a toast or alert when the answer's Status is
 * false. It then calls OnAppearing again, so the list shows the counts the server now holds.
 */
using System;
using System.Collections.Generic;
using GalsaNor.Plugin;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopingCart : ContentPage
    {
        public List<ShoppingCartViewModel> Cart { get; set; } = new List<ShoppingCartViewModel>();

        public ShopingCart()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // The context stays null while the request is awaited, so no rows are bound until the
            // new list arrives.
            BindingContext = null;
            Cart = await BLL.GetListProductShopingCart();
            BindingContext = Cart;
        }

        private async void Plus_Clicked(object sender, EventArgs e)
        {
            var pro = (sender as Button).CommandParameter as ShoppingCartViewModel;
            var Res = await BLL.AddToCart(pro.IdProduct, 1, 1);
            if (!Res.Status)
                DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res.Body);
            // This reloads even after a failed call. OnAppearing is async void, so this returns
            // before the reload ends.
            OnAppearing();
        }

        private async void Minus_Clicked(object sender, EventArgs e)
        {
            var pro = (sender as Button).CommandParameter as ShoppingCartViewModel;
            // A line holding one item is deleted instead of being set to zero; otherwise the count
            // one lower is sent, e.g. Tedad 3 sends 2.
            var Res = pro.Tedad == 1 ? await BLL.ShoppingCartDetailDeleteProduct(pro.IdProduct) : await BLL.AddToCart(pro.IdProduct, pro.Tedad - 1, 0);
            if (!Res.Status)
                DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res.Body);
            OnAppearing();
        }

        private async void BtnDelAll_Clicked(object sender, EventArgs e)
        {
            // Nothing is sent unless the user confirms.
            bool answer = await DisplayAlert("توجه!", "آیا مایل به حذف همه محصولات سبد خرید هستید؟", "بله", "خیر");
            if (answer)
            {
                MessagePage Ret = await BLL.ShoppingCartDetailDeleteAll();
                if (Ret.Status)
                    OnAppearing();
                else
                    await DisplayAlert(Ret.Title, Ret.Body, "تایید");
            }
        }
    }
}
