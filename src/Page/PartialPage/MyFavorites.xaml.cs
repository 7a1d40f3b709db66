/*
 * Shows the user's favorite products and lets them delete one after a confirmation prompt. Each
 * time the page appears it reloads the list through BLL and binds the page to it. A successful
 * delete reruns that same reload, so the list on screen follows the stored favorites.
 */
using FFImageLoading.Forms;

using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalsaNor.Services;
using GalsaNor.ViewModel;

namespace GalsaNor.Page.PartialPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyFavorites : ContentPage
    {
        public List<ProductFavoriteViewModel> Favorites { get; set; } = new List<ProductFavoriteViewModel>();

        public MyFavorites()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            // Clearing the context first leaves the bindings empty while the await runs, so old
            // items aren't shown during the reload.
            BindingContext = null;

            Favorites = await BLL.GetListProductFavorite();

            BindingContext = Favorites;
        }
        private async void ClickImage(object sender, EventArgs eventArgs)
        {
            CachedImage image =(CachedImage)sender;
            ProductFavoriteViewModel mdl = image.BindingContext as ProductFavoriteViewModel;
        }

        private async void BtnDelAll_Clicked(object sender, EventArgs e)
        {
            Button bt = (sender as Button);

            // The button's CommandParameter carries the favorite's id; a missing or non-numeric
            // value throws here, before any prompt.
            decimal Id = decimal.Parse(bt.CommandParameter.ToString());

            bool answer = await DisplayAlert("توجه!", "آیا مایل به حذف علاقه مندی هستید؟", "بله", "خیر");

            if (answer)
            {
                MessagePage Ret = await BLL.DeleteFavorite(Id);

                if (Ret.Status)
                {
                    // OnAppearing is called directly to rebuild the list so the deleted item
                    // disappears.
                    OnAppearing();
                }
                else
                {
                    // On failure the message title and body from the returned MessagePage are
                    // shown unchanged.
                    await DisplayAlert(Ret.Title, Ret.Body, "تایید");
                }
            }
        }
    }
}
