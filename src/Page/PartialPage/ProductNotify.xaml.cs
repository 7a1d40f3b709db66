/*
 * Shows a list of product notifications and lets the user delete one. Each time the page appears
 * it fetches the list from BLL and binds it. A confirmed delete calls BLL and then runs the same
 * refresh.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using FFImageLoading.Forms;

namespace GalsaNor.Page.PartialPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductNotify : ContentPage
    {
        public List<ProductNotifyViewModel> Notifies { get; set; } = new List<ProductNotifyViewModel>();

        public ProductNotify()
        {
            InitializeComponent();
        }
        protected override async void OnAppearing()
        {
            // Nulling the binding context before assigning the new list forces a context change,
            // so the view rebinds even if the same list instance comes back.
            BindingContext = null;
            Notifies = await BLL.GetListProductNotify();
            BindingContext = Notifies;
        }
        private async void ClickImage(object sender, EventArgs eventArgs)
        {
            var image = (CachedImage)sender;
            var mdl = image.BindingContext as ProductNotifyViewModel;
        }
        private async void BtnDelAll_Clicked(object sender, EventArgs e)
        {
            var bt = sender as Button;
            // CommandParameter must hold the id as decimal text, and a null or non-numeric value
            // throws here before any prompt is shown.
            var Id = decimal.Parse(bt.CommandParameter.ToString());
            bool answer = await DisplayAlert("توجه!", "آیا مایل به حذف اطلاع رسانی هستید؟", "بله", "خیر");
            if (answer)
            {
                var Ret = await BLL.DeleteProductNotify(Id);
                if (Ret.Status)
                {
                    // Calling OnAppearing directly after a successful delete reloads and rebinds
                    // the list, reusing the same fetch steps.
                    OnAppearing();
                }
                else
                {
                    // On failure, the title and body returned by the service are shown as they
                    // are, and the list stays unchanged.
                    await DisplayAlert(Ret.Title, Ret.Body, "تایید");
                }
            }
        }
    }
}
