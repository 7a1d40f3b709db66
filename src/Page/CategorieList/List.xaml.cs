/*
 * Shows the products of one category and lets the user change each product's quantity in the
 * shopping cart. The constructor takes the category and uses its name as the title. Each time the
 * page appears, it builds a new CategorieListViewModel from the category slug and binds it. The
 * plus and minus buttons pass their product as CommandParameter and call BLL cart operations. They
 * then write the returned quantity into the matching item of Pg.ListItems and rebind the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNor.Plugin;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page.CategorieList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class List : ContentPage
    {
        /// <summary>
        /// Category given to the constructor; OnAppearing reads its NameEnSlug to rebuild the list.
        /// </summary>
        ProductCategorieViewModel ModelPage { get; set; } = new ProductCategorieViewModel();
        /// <summary>
        /// Shared by both cart handlers and replaced on every OnAppearing, so handlers always edit
        /// the list that is currently shown.
        /// </summary>
        CategorieListViewModel Pg { get; set; } = new CategorieListViewModel("");
        public List<GetListProductByCategorieModel> Products { get; set; } = new List<GetListProductByCategorieModel>();

        public List(ProductCategorieViewModel mdl)
        {
            this.Title = mdl.NameFa;
            ModelPage = mdl;
            InitializeComponent();
            // Until the page first appears, the bound model is one built with an empty slug.
            this.BindingContext = Pg;
        }

        protected override void OnAppearing()
        {
            // Clearing the context first detaches the views from the old model before the freshly
            // built one is attached.
            this.BindingContext = null;
            Pg = new CategorieListViewModel(ModelPage.NameEnSlug);
            this.BindingContext = Pg;
        }

        private async void Plus_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When App.model.Status is false, the user gets a toast and is sent to the profile
                // route, and the cart is left untouched.
                if (!App.model.Status)
                {
                    DependencyService.Get<Toast>().Show("ابتدا به برنامه ورود کنید");
                    await (Application.Current.MainPage as Shell).GoToAsync("//tabbar/tab/profile");
                    return;
                }
                var bt = (Button)sender;
                var pro = bt.CommandParameter as GetListProductByCategorieModel;

                // The item's count is set from Res.TedadProduct, so the shown quantity follows the
                // server's answer rather than a local increment.
                var Res = await BLL.AddToCart(pro.IdProduct, 1, 1);
                if (!Res.Status)
                {
                    DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res.Body);
                    return;
                }
                else
                {
                    // First throws if no shown item has this id; the catch below turns that into a
                    // toast.
                    var Itm = Pg.ListItems.First(b => b.IdProduct == pro.IdProduct);
                    Itm.TedadDarBag = Res.TedadProduct;
                    this.BindingContext = Pg;
                    DependencyService.Get<Toast>().Show(pro.NameEn + Environment.NewLine + "تعداد (" + Res.TedadProduct + ") به سبد خرید شما اضاف شد");
                }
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
                if (!App.model.Status)
                {
                    DependencyService.Get<Toast>().Show("ابتدا به برنامه ورود کنید");
                    await (Application.Current.MainPage as Shell).GoToAsync("//tabbar/tab/profile");
                    return;
                }
                var bt = (Button)sender;
                var pro = bt.CommandParameter as GetListProductByCategorieModel;
                // Three cases: a count of zero does nothing; a count of one deletes the cart line
                // and sets the count to 0; larger counts send count minus one. For example, a
                // count of 3 calls AddToCart(id, 2, 0), then shows whatever count the server
                // returns.
                if (pro.TedadDarBag == 0)
                    return;
                else if (pro.TedadDarBag == 1)
                {
                    var Res = await BLL.ShoppingCartDetailDeleteProduct(pro.IdProduct);
                    if (!Res.Status)
                        DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res.Body);
                    else
                    {
                        var Itm = Pg.ListItems.First(b => b.IdProduct == pro.IdProduct);
                        Itm.TedadDarBag = 0;
                        this.BindingContext = Pg;
                        DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res.Body);
                    }
                }
                else
                {
                    var Res = await BLL.AddToCart(pro.IdProduct, pro.TedadDarBag - 1, 0);
                    if (!Res.Status)
                    {
                        DependencyService.Get<Toast>().Show(pro.NameEn + "\n" + Res.Body);
                        return;
                    }
                    else
                    {
                        var Itm = Pg.ListItems.First(b => b.IdProduct == pro.IdProduct);
                        Itm.TedadDarBag = Res.TedadProduct;
                        this.BindingContext = Pg;
                        // The server may report zero or less after the decrement, and then the
                        // removal message is shown instead of the count.
                        if (Res.TedadProduct <= 0)
                            DependencyService.Get<Toast>().Show(pro.NameEn + Environment.NewLine + "از سبد خرید شما حذف شد");
                        else
                            DependencyService.Get<Toast>().Show(pro.NameEn + Environment.NewLine + "تعداد (" + Res.TedadProduct + ") به سبد خرید شما اضاف شد");
                    }
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<Toast>().Show(ex.ToString());
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private async void ClickImage(object sender, EventArgs eventArgs)
        {
            var image = (FFImageLoading.Forms.CachedImage)sender;
            var mdl = image.BindingContext as HomePageViewModel;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The page pops itself only when it is on top of the stack and no modal is open.
            // Opening the search modal therefore does not pop it.
            if (Navigation.NavigationStack.LastOrDefault() == this && Navigation.ModalStack.Count == 0)
                Navigation.PopAsync();
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // A modal push keeps ModalStack non-empty, so the OnDisappearing check leaves this
            // page in place.
            Navigation.PushModalAsync(new Searchbar.SearchBarTotal());
        }
    }
}
