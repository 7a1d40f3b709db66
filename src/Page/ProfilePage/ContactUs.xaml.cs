/*
 * Contact form page: on button click it checks both fields, sends email and message through
 * BLL.SendContactUs, and shows the returned title and body in an alert, clearing the fields only
 * when Status is true.
 */
using System;
using GalsaNor.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page.ProfilePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUs : ContentPage
    {
        public ContactUs()
        {
            InitializeComponent();
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Whitespace-only input counts as empty, so nothing is sent.
            if (string.IsNullOrWhiteSpace(TxtEmail.Text) || string.IsNullOrWhiteSpace(TxtMessage.Text))
            {
                await DisplayAlert("خطا!", "اطلاعات فرم را وارد کنید", "تایید");
                return;
            }
            var Ret=await BLL.SendContactUs(TxtEmail.Text, TxtMessage.Text);
            // On failure the typed text stays in place; both branches show the same alert.
            if(Ret.Status)
            {
                TxtEmail.Text = string.Empty;
                TxtMessage.Text = string.Empty;
                await DisplayAlert(Ret.Title, Ret.Body, "تایید");
            }
            else
            {
                await DisplayAlert(Ret.Title, Ret.Body, "تایید");
            }
         }
    }
}
