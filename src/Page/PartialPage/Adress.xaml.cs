/*
 * Lets the user view saved addresses, add a new one and switch each address on or off, with every
 * read and write going through BLL. When the page appears it loads the province picker and the
 * address list. Choosing a province fills the city picker, and the add form requires a selected
 * city before it saves. After a successful save the list is fetched again. Each row's switch calls
 * BLL to turn that address on or off, and moves the switch back if the call fails or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GalsaNor.Page.PartialPage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Adress : ContentPage
	{
		public Adress()
		{
			InitializeComponent ();
		}
        /// <summary>
        /// Runs on every appearance, so both lists are fetched again each time the page comes back
        /// into view.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            List<NameValueViewModel> Provinces = await BLL.GetListProvince();
            List<CustomerAddresViewModel> Adr = await BLL.GetListCustomerAddres(2);

            DropProvince.ItemsSource = Provinces;
            LstAdress.ItemsSource = Adr;

        }
        private void BtnPanAdd_Clicked(object sender, EventArgs e)
        {
            PanAdress.IsVisible = !PanAdress.IsVisible;
        }

        private async void BtnAdd_Clicked(object sender, EventArgs e)
        {
            // Only first name, last name and city are required; mobile, address and postal code
            // may be blank.
            if (string.IsNullOrWhiteSpace(TxtFirstName.Text) || string.IsNullOrWhiteSpace(TxtLastName.Text) || TxtIdCity.SelectedItem == null)
            {
                await DisplayAlert("توجه!", "اطلاعات فرم را وارد کنید", "تایید");
                return;
            }
            bool answer = await DisplayAlert("توجه!", "آیا مایل به ثبت آدرس هستید؟", "بله", "خیر");
            if (answer)
            {
                string FirstName = TxtFirstName.Text;
                string LastName = TxtLastName.Text;
                string Mobile = TxtMobile.Text;
                string Addres = TxtAddres.Text;
                NameValueViewModel mdl = TxtIdCity.SelectedItem as NameValueViewModel;
                // The city id is stored as a string and must parse as an int, or this throws.
                int IdCity = int.Parse(mdl.Id);
                string Phone = "";
                string PostalCode = TxtPostalCode.Text;

                MessagePage Res = await BLL.AdresSaveMobile( FirstName,  LastName, Mobile,  Addres,  IdCity,  Phone, PostalCode);
                // The form panel is hidden and the list reloaded only on success; on failure the
                // panel stays open with the entered values.
                if (Res.Status == true)
                {
                    PanAdress.IsVisible = false;
                    List<CustomerAddresViewModel> Adr = await BLL.GetListCustomerAddres(2);
                    LstAdress.ItemsSource = Adr;
                }
                else
                {
                    await DisplayAlert(Res.Title, Res.Body, "تایید");
                }

            }
        }

        private async void DropProvince_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker p = sender as Picker;
            NameValueViewModel mdl = p.SelectedItem as NameValueViewModel;
            if (mdl == null)
                return;
            // Replacing the city items drops any earlier city choice, so a city from another
            // province cannot remain selected.
            List<NameValueViewModel> Cities = await BLL.GetListCity(int.Parse( mdl.Id));

            TxtIdCity.ItemsSource = Cities;
        }

        private async void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                Switch es = (Switch)sender;
                // The row id comes from the switch's ClassId. First throws if no row matches, and
                // the catch block then reverts the switch.
                CustomerAddresViewModel RowData = (await BLL.GetListCustomerAddres(2)).First(v => v.Id == decimal.Parse(es.ClassId));
                // If the fetched state already matches the switch, no server call is made.
                if (RowData.IsActive != es.IsToggled)
                {
                    if (es.IsToggled)
                    {
                        MessagePage Ret = await BLL.OnAdressMobile(decimal.Parse(es.ClassId));

                        if (!Ret.Status)
                            PutBack(es, RowData.IsActive);
                        // After PutBack, es.IsToggled holds the old value again, so RowData
                        // matches the switch whether or not the call succeeded.
                        RowData.IsActive = es.IsToggled;
                        await DisplayAlert(Ret.Title, Ret.Body, "تایید");
                    }
                    else
                    {
                        MessagePage Ret = await BLL.OffAdressMobile(decimal.Parse(es.ClassId));
                        if (!Ret.Status)
                            PutBack(es, RowData.IsActive);
                        RowData.IsActive = es.IsToggled;
                        await DisplayAlert(Ret.Title, Ret.Body, "تایید");
                    }
                }
            }
            catch (Exception ex)
            {
                // e.Value is the new state, so its negation is the state the switch had before the
                // user toggled it.
                PutBack((Switch)sender, !e.Value);
                await DisplayAlert("توجه!", ex.Message, "تایید");
            }
           
        }

        // Shows the state the server holds, without asking the server again.
        private void PutBack(Switch es, bool IsToggled)
        {
            // Detaching the handler first stops the assignment below from raising Toggled and
            // calling the server a second time.
            es.Toggled -= Switch_Toggled;
            es.IsToggled = IsToggled;
            es.Toggled += Switch_Toggled;
        }
    }
}
