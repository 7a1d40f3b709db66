/*
 * Profile page that shows either a signed-in frame or a public sign-in frame, depending on
 * App.model.IsLogin. Each appearance loads profile and right-menu data from BLL, then rebinds the
 * page. Login and logout both replace App.model, save it as JSON in Preferences under
 * "LoginModel", update the SecureStorage password entry, and call OnAppearing directly so the page
 * reloads and switches frames. The remaining handlers each open another page modally.
 */
using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using GalsaNor.Page.PartialPage;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GalsaNor.Page.ProfilePage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class User : ContentPage
    {
        #region Public Property
        public User()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Holds at most the one profile item set in OnAppearing; the whole collection is replaced
        /// rather than modified.
        /// </summary>
        public ObservableCollection<ProfileIndexVideModel> Profi { get; set; } = new ObservableCollection<ProfileIndexVideModel>();
        public RightMenuUserProfile Right { get; set; } = new RightMenuUserProfile();
        #endregion

        #region Protected Member
        /// <summary>
        /// Both BLL calls are awaited before base.OnAppearing runs. Login_Clicked and
        /// ExitApp_Clicked also call this method by hand to refresh the page after the session
        /// changes.
        /// </summary>
        protected override async void OnAppearing()
        {
            ProfileIndexVideModel Ret = await BLL.ProfileIndex();
            RightMenuUserProfile Rigt = await BLL.RightMenuUserProfile();
            base.OnAppearing();


            // The two frames always take opposite visibility, so exactly one of them shows.
            FrmUser.IsVisible = App.model.IsLogin;
            FrmPublic.IsVisible = !App.model.IsLogin;
            // Profi and Right are plain auto-properties that raise no change notification, so
            // clearing BindingContext and setting it back to this makes the bindings read the new
            // values.
            BindingContext = null;
            Profi = new ObservableCollection<ProfileIndexVideModel> { Ret };
            Right = Rigt;
            // BodyText is set only for a representative. A Ghymat above zero takes priority:
            // Ghymat 5000 shows the first prefix followed by 5000, while Ghymat 0 shows Darsad
            // after the second prefix.
            if (Right.Namayande != null && Right.Namayande.IsNamayande)
            {
                Right.Namayande.BodyText = Right.Namayande.Ghymat > 0 ? "تومان " + Right.Namayande.Ghymat : "درصد " + Right.Namayande.Darsad;
            }
            BindingContext = this;
        }
        #endregion


        #region Tap GestureRecognizer
        private void TapComment_Tapped(object sender, EventArgs e)
        {
        }
        #endregion
        #region Button
        /// <summary>
        /// Each of these handlers creates a new page instance on every call and pushes it modally.
        /// </summary>
        private async void ChangePassword_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new ChangePassword());
        }
        private async void AddAdress_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new Adress());
        }
        private async void OrderHistory_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new OrderHistory());
        }
        private async void Coupon_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new Coupon());
        }
        private async void ProductNotify_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new ProductNotify());
        }
        private async void Comment_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new GalsaNor.Page.PartialPage.Comment());
        }
        private async void MyFavorites_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new MyFavorites());
        }
        private async void Ticket_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new Ticket());
        }

        /// <summary>
        /// Builds a signed-out model with IsRegister true and every other field cleared. It
        /// replaces the persisted copy, so later reads of "LoginModel" also see the user as signed
        /// out.
        /// </summary>
        private void ExitApp_Clicked(object sender, EventArgs e)
        {
            SecurityViewModel modell = new SecurityViewModel
            {
                IsExitAcount = false,
                IsLogin = false,
                IsRegister = true,
                Email = "",
                IdUser = "00000000-0000-0000-0000-000000000000",
                Status = false,
                Darsad = 0,
                Ghymat = 0,
                IsNamayande = false,
                NamayandeType = "",
                CodeIntroduced = 0,
                Password = ""

            };
            App.model = modell;
            Preferences.Set("LoginModel", JsonConvert.SerializeObject(modell));
            // Removes the stored password so that only the cleared model remains.
            SecureStorage.Remove("LoginPassword");
            OnAppearing();
        }

        private async void Login_Clicked(object sender, EventArgs e)
        {
            // The typed email and password are sent as they are, with no local check for empty
            // fields.
            MessagePage2 Logi = await BLL.Login(TxtEmail.Text,TxtPass.Text);
            if (Logi.Status)
            {
                // Logi.Key becomes IdUser, and the representative fields are copied so that
                // OnAppearing can format BodyText.
                SecurityViewModel modell = new SecurityViewModel
                {
                    IsExitAcount = true,
                    IsLogin = true,
                    IsRegister = false,
                    Email = Logi.Email,
                    IdUser = Logi.Key,
                    Status = true,
                    Darsad = Logi.Darsad,
                    Ghymat = Logi.Ghymat,
                    IsNamayande = Logi.IsNamayande,
                    NamayandeType = Logi.NamayandeType,
                    CodeIntroduced = Logi.CodeIntroduced,
                    Password = TxtPass.Text

                };
                App.model = modell;
                Preferences.Set("LoginModel", JsonConvert.SerializeObject(modell));
                await SecureStorage.SetAsync("LoginPassword", TxtPass.Text);
                OnAppearing();
            }
            else
            {
                // On failure the title and body come from the login response, and App.model stays
                // unchanged.
                await DisplayAlert(Logi.Title, Logi.Body, "تایید");
            }
        }
        #endregion
    }
}
