/*
 * Restores the saved login when the app starts. It reads the serialized user from preferences and
 * the password from secure storage, then checks them again through BLL.Login. The result goes into
 * the static model before the main page is created. A successful login builds a logged-in model
 * from the server reply, while a failed login or any exception leaves a blank, signed-out
 * registering model.
 */
using System;
using GalsaNor.ViewModel;
using GalsaNor.Services;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace GalsaNor
{
    public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Set on every path through the constructor before MainPage is assigned.
        /// </summary>
        public static SecurityViewModel model = null;
        public App()
        {
            InitializeComponent();
            // If this yields null, the first member access inside the task throws, and the catch
            // below supplies the signed-out model.
            SecurityViewModel _User = JsonConvert.DeserializeObject<SecurityViewModel>(Preferences.Get("LoginModel", ""));
            try
            {
                // Wait blocks the constructor until the restore finishes, so model is set in time.
                // Exceptions inside the task come out wrapped in an AggregateException and reach
                // the catch.
                Task.Run(async () =>
                {
                    _User.Password = await SecureStorage.GetAsync("LoginPassword");
                    var s = new SecurityViewModel()
                    {
                        IsExitAcount = _User.IsExitAcount,
                        IsLogin = _User.IsLogin,
                        IsRegister = _User.IsRegister,
                        Email = _User.Email,
                        IdUser = _User.IdUser,
                        Status = _User.Status,
                        Darsad = _User.Darsad,
                        Ghymat = _User.Ghymat,
                        IsNamayande = _User.IsNamayande,
                        NamayandeType = _User.NamayandeType,
                        CodeIntroduced = _User.CodeIntroduced,
                        Password = _User.Password
                    };
                    var st = await BLL.Login(_User.Email, _User.Password);
                    if (st != null && st.Status)
                    {
                        // The flags and profile fields come from the server reply st, while IdUser
                        // and Password keep their stored values.
                        s = new SecurityViewModel()
                        {
                            IsExitAcount = true,
                            IsLogin = true,
                            IsRegister = false,
                            Email = st.Email,
                            IdUser = _User.IdUser,
                            Status = true,
                            Darsad = st.Darsad,
                            Ghymat = st.Ghymat,
                            IsNamayande = st.IsNamayande,
                            NamayandeType = st.NamayandeType,
                            CodeIntroduced = st.CodeIntroduced,
                            Password = _User.Password
                        };
                        model = s;
                    }
                    else
                    {
                        // A rejected or null reply resets to the signed-out registering state, the
                        // same as the catch branch.
                        _User = new SecurityViewModel()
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
                        model = _User;
                    }
                }).Wait();
            }
            catch (Exception)
            {
                // Any exception from reading storage or from BLL.Login ends up here.
                _User = new SecurityViewModel()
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
                model = _User;
            }
            // Created last, so model is already filled in when MainPage is constructed.
            MainPage = new MainPage();
        }

        /// <summary>
        /// Login is restored only in the constructor, and starting or resuming does not check it
        /// again.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
