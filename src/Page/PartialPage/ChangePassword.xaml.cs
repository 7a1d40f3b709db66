/*
 * Validates the password change form on button click, then asks BLL to change the password. The
 * modal page closes on success; otherwise it shows the returned message.
 */
using System;
using GalsaNor.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page.PartialPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        public ChangePassword()
        {
            InitializeComponent();
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, so BLL is never called with a blank field.
            if (string.IsNullOrWhiteSpace(TxtCurent.Text) || string.IsNullOrWhiteSpace(TxtNew.Text) || string.IsNullOrWhiteSpace(TxtRepNew.Text))
            {
                await DisplayAlert("خطا!", "اطلاعات فرم را وارد کنید", "تایید");
                return;
            }

            else if (TxtNew.Text != TxtRepNew.Text)
            {
                await DisplayAlert("خطا!", "رمز وارد شده یکسان نیست", "تایید");
                return;
            }

            // Only the current and new passwords are sent; the repeated field is used just for the
            // match check above.
            ViewModel.MessagePage Ret = await BLL.UserChangePassword(TxtCurent.Text, TxtNew.Text);
            if (Ret.Status)
            {
                // This requires the page to have been shown modally.
                await Navigation.PopModalAsync();
            }
            else
            {
                await DisplayAlert(Ret.Title, Ret.Body, "تایید");
            }
        }
    }
}
