/*
 * Wraps a remote shop API in static async calls: each posts a JSON body to the base address plus
 * an action name and turns the reply into a typed result. All calls share one static HttpClient
 * and a base address read once when the type initializes, and most send the customer id parsed
 * from App.model.IdUser as IdCustomer. A call builds its fallback result first, returns it at once
 * when Connectivity reports no Internet access, and replaces it only when the response has a
 * success status. Exceptions thrown inside the try block go to debug output and the current result
 * is returned, so callers see failures as empty or default values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GalsaNor.ViewModel;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNor.Services
{
    /// <summary>
    /// Holds no instance state: every member is static, so the class is used only through its
    /// static methods and the two static fields below.
    /// </summary>
    public class BLL
    {
        /// <summary>
        /// Base address for every endpoint, taken from the SHOP_API_URL environment variable when
        /// it is set and from the built-in default otherwise, and read once when the type
        /// initializes. Endpoints are built by plain concatenation, so the value must end with a
        /// slash: a base ending in "/Api" plus "Login" would give ".../ApiLogin".
        /// </summary>
        private static readonly string Url = Environment.GetEnvironmentVariable("SHOP_API_URL") ?? "https://www.shop.example/Api/";
        /// <summary>
        /// One HttpClient shared by every call below. Its 90-minute Timeout applies to each
        /// PostAsync, and a timeout surfaces as an exception that the calling method's catch block
        /// logs.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromMinutes(90) };
        /// <summary>
        /// Loads the home-page product list for IdType together with the current customer's id. The
        /// id is parsed before the connectivity check and outside the try block, so
        /// App.model.IdUser must hold a valid GUID string even when offline; otherwise Guid.Parse
        /// throws and the exception reaches the caller.
        /// </summary>
        public static async Task<List<HomePageViewModel>> GetListProductHomePageSelect(int IdType = 0)
        {
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            List<HomePageViewModel> mdl = new List<HomePageViewModel>();
            // Without Internet access the empty list is returned and no request is made, which the
            // caller cannot tell apart from a server that returned no items.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                // The anonymous object's property names become the JSON keys verbatim, so renaming
                // a property here changes the request the server receives.
                var payload = new
                {
                    IdType = IdType,
                    IdCustomer = IdCustomer,
                };
                // Newtonsoft serializes the payload to an object such as
                // {"IdType":0,"IdCustomer":"..."}, with the Guid written as a string, and
                // StringContent labels it UTF-8 application/json.
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                // Network errors and the client timeout throw from PostAsync and land in the
                // catch, leaving the empty list as the result.
                var response = await client.PostAsync(Url + "GetListProductHomePageSelect", data);
                // A non-success status skips reading the body, so the empty list is returned.
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    // The body must be a JSON array of HomePageViewModel objects; a body that
                    // cannot be parsed throws into the catch. A body holding the literal null
                    // makes mdl null, and that null is returned.
                    mdl = JsonConvert.DeserializeObject<List<HomePageViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                // Only the message is written to debug output; the stack trace is not kept, and
                // the method still returns normally with the current mdl.
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Loads slideshow entries for IdType. This call reads nothing from App.model, so it works
        /// whatever the stored user id holds.
        /// </summary>
        public static async Task<List<SlideShowViewModel>> GetListSlideShow(int IdType = 0)
        {
            List<SlideShowViewModel> mdl = new List<SlideShowViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    IdType = IdType,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListSlideShow", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<SlideShowViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Sends the Title string alone as the filter, with no customer id, and returns the
        /// search-handler list under the same fallback rules as the other list calls.
        /// </summary>
        public static async Task<List<Search_HandlerViewModel>> GetListProductByIdCategorie(string Title)
        {
            List<Search_HandlerViewModel> mdl = new List<Search_HandlerViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    Title = Title,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductByIdCategorie", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<Search_HandlerViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Posts Email and Password and returns the server's MessagePage2. The fallback starts with
        /// Status false, so an offline call or a non-success reply reads as a failed login with
        /// Body unset, while an exception also puts its message into Body.
        /// </summary>
        public static async Task<MessagePage2> Login(string Email,string Password)
        {
            MessagePage2 mdl = new MessagePage2() { Status = false };
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    Email = Email,
                    Password = Password,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "Login", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    // On success the server's object replaces the fallback entirely, so Status and
                    // Body come from the response rather than from the defaults above.
                    mdl = JsonConvert.DeserializeObject<MessagePage2>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
                // If the failure came from PostAsync, reading the body or deserializing, mdl is
                // still the fallback, because the assignment above only happens after parsing
                // succeeds; these writes therefore go to that fallback object.
                mdl.Status = false;
                mdl.Body = ex.Message;
            }
            return mdl;
        }
        /// <summary>
        /// Fetches the cart lines. This is the only method here that consults App.model.Status:
        /// IdUser is parsed only when Status is true, and otherwise the value set on the line below
        /// is sent.
        /// </summary>
        public static async Task<List<ShoppingCartViewModel>> GetListProductShopingCart()
        {
            Guid IdCustomer = Guid.Parse("00000000-0000-0000-0000-000000000000");
            // When Status is false IdUser is not read at all, so it may be null or malformed
            // without causing a throw.
            if (App.model.Status) IdCustomer = Guid.Parse(App.model.IdUser);
            List<ShoppingCartViewModel> mdl = new List<ShoppingCartViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductShopingCart", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<ShoppingCartViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Forwards IdProduct, Tedad and IsPlus exactly as given, with Tedad defaulting to 1 and
        /// IsPlus to 0. IdUser is parsed before the connectivity check, so a malformed id throws
        /// even when offline.
        /// </summary>
        public static async Task<MessagePage> AddToCart(decimal IdProduct,int Tedad=1,  int IsPlus=0)
        {
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            // A fresh MessagePage is the fallback; none of its fields are assigned here, so it
            // carries whatever its constructor sets.
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    IdCustomer=IdCustomer,
                    IdProduct=IdProduct,
                    Tedad=Tedad,
                    IsPlus=IsPlus
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "AddToCart", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Asks the server to clear the cart for the customer id parsed from App.model.IdUser. That
        /// parse runs before the connectivity check and does not look at App.model.Status, so a
        /// malformed id throws even when offline.
        /// </summary>
        public static async Task<MessagePage> ShoppingCartDetailDeleteAll()
        {
            Guid IdCustomer = Guid.Parse("00000000-0000-0000-0000-000000000000");
            IdCustomer = Guid.Parse(App.model.IdUser);
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "ShoppingCartDetailDeleteAll", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Removes one product from the cart by sending IdCustomer with IdProduct. The id is read
        /// the same way as in ShoppingCartDetailDeleteAll, before the connectivity check.
        /// </summary>
        public static async Task<MessagePage> ShoppingCartDetailDeleteProduct(decimal IdProduct)
        {
            Guid IdCustomer = Guid.Parse("00000000-0000-0000-0000-000000000000");
            IdCustomer = Guid.Parse(App.model.IdUser);
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    IdProduct = IdProduct
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "ShoppingCartDetailDeleteProduct", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Submits a contact message without reading App.model. As in Login, the fallback has
        /// Status false and an exception copies its message into Body, so the caller receives
        /// either the server's reply or the local error text.
        /// </summary>
        public static async Task<MessagePage> SendContactUs(string Email, string Message)
        {
            MessagePage mdl = new MessagePage() { Status = false };
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    Email = Email,
                    Message = Message,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "SendContactUs", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
                mdl.Status = false;
                mdl.Body = ex.Message;
            }
            return mdl;
        }
        /// <summary>
        /// Requests a password reset for Email with the same fallback and error handling as
        /// SendContactUs. Only Email is sent, and App.model is not read.
        /// </summary>
        public static async Task<MessagePage> SendForgotPassword(string Email)
        {
            MessagePage mdl = new MessagePage() { Status = false };
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    Email = Email,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "SendForgotPassword", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
                mdl.Status = false;
                mdl.Body = ex.Message;
            }
            return mdl;
        }
        /// <summary>
        /// Returns a flat product list for Title without paging, unlike GetListProductForCategorie,
        /// which takes a PageIndex and returns one page-load object. The connectivity check comes
        /// first here, so an offline call returns the empty list without parsing App.model.IdUser.
        /// </summary>
        public static async Task<List<GetListProductByCategorieModel>> GetListProductForCategorie2(string Title)
        {
            List<GetListProductByCategorieModel> mdl = new List<GetListProductByCategorieModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse("00000000-0000-0000-0000-000000000000");
            IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    Title = Title,
                    IdCustomer = IdCustomer,
                };

                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductForCategorie2", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<GetListProductByCategorieModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Loads one page of products for Title. PageIndex defaults to 1 and is forwarded without a
        /// range check, so 0 or negative values reach the server unchanged. The result is a single
        /// object, and offline or on failure it is a newly constructed instance rather than null.
        /// </summary>
        public static async Task<ProductByIdCategoriePageLoad> GetListProductForCategorie(string Title, int PageIndex = 1)
        {
            ProductByIdCategoriePageLoad mdl = new ProductByIdCategoriePageLoad();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse("00000000-0000-0000-0000-000000000000");
            IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    Title = Title,
                    PageIndex = PageIndex,
                    IdCustomer=IdCustomer,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductForCategorie", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<ProductByIdCategoriePageLoad>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Fetches the product category list; no parameters and no customer id are sent.
        /// </summary>
        public static async Task<List<ProductCategorieViewModel>> GetListProductCategorie()
        {
            List<ProductCategorieViewModel> mdl = new List<ProductCategorieViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                // The body is an empty string, not the "{}" that an empty anonymous object
                // serializes to in GetListProvince and GetListTicketCategorie, yet it is still
                // labelled application/json.
                StringContent data = new StringContent("", Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductCategorie", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<ProductCategorieViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Sends Text with the IsPin flag and the customer id, and returns the server's bool. False
        /// comes back in four cases: offline, a non-success status, an exception, or the server
        /// answering false, so the caller cannot tell these apart.
        /// </summary>
        public static async Task<bool> SearchKeyChangePin(string Text,bool IsPin)
        {
            bool mdl = false;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    Text = Text,
                    IsPin=IsPin,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "SearchKeyChangePin", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    // A body that Newtonsoft cannot read as a boolean makes DeserializeObject
                    // throw, and the result stays false.
                    mdl = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Sends Text with the customer id and follows the same bool and failure rules as
        /// SearchKeyChangePin.
        /// </summary>
        public static async Task<bool> SearchKeyAdd(string Text)
        {
            bool mdl = false;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    Text = Text
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "SearchKeyAdd", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Identifies the key to remove by its Text together with IdCustomer; no separate id is
        /// sent. The bool result follows the same rules as the other SearchKey calls.
        /// </summary>
        public static async Task<bool> SearchKeyDelete(string Text)
        {
            bool mdl = false;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    Text = Text
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "SearchKeyDelete", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Lists search keys for the current customer. When offline, the empty list is returned
        /// before IdUser is parsed.
        /// </summary>
        public static async Task<List<SearchKeyViewModel>> GetListSearchKey()
        {
            List<SearchKeyViewModel> mdl = new List<SearchKeyViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListSearchKey", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<SearchKeyViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Sends both the current and the new password with the customer id, and no check is made
        /// on either value first. The JSON key is CurentPassword exactly as spelled here, because
        /// the anonymous property name is used verbatim.
        /// </summary>
        public static async Task<MessagePage> UserChangePassword(string CurentPassword,string NewPassword)
        {
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    CurentPassword = CurentPassword,
                    NewPassword= NewPassword
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "UserChangePassword", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Loads the profile summary for the current customer as one object. Offline or on failure
        /// the caller gets a newly constructed ProfileIndexVideModel rather than null, unless the
        /// body was the JSON literal null.
        /// </summary>
        public static async Task<ProfileIndexVideModel> ProfileIndex()
        {
            ProfileIndexVideModel mdl = new ProfileIndexVideModel();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "ProfileIndex", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<ProfileIndexVideModel>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// The method and its return type share the name RightMenuUserProfile. Each use below sits
        /// in a type position, where C# looks up only types, so it resolves to the type and not to
        /// this method.
        /// </summary>
        public static async Task<RightMenuUserProfile> RightMenuUserProfile()
        {
            RightMenuUserProfile mdl = new RightMenuUserProfile();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "RightMenuUserProfile", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<RightMenuUserProfile>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Lists the customer's saved addresses and forwards IsActive as an int filter, defaulting
        /// to 0, without validating it.
        /// </summary>
        public static async Task<List<CustomerAddresViewModel>> GetListCustomerAddres(int IsActive=0)
        {
            List<CustomerAddresViewModel> mdl = new List<CustomerAddresViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    IsActive = IsActive,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListCustomerAddres", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<CustomerAddresViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Posts the address Id with IdCustomer to the OnAdressMobile action. OffAdressMobile below
        /// builds the identical payload and differs only in the action name appended to Url.
        /// </summary>
        public static async Task<MessagePage> OnAdressMobile(decimal Id)
        {
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    Id = Id,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "OnAdressMobile", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Counterpart of OnAdressMobile: it posts the same IdCustomer and Id payload to the
        /// OffAdressMobile action.
        /// </summary>
        public static async Task<MessagePage> OffAdressMobile(decimal Id)
        {
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    Id = Id,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "OffAdressMobile", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Fetches provinces as NameValueViewModel items. The empty anonymous object serializes to
        /// "{}", so the request carries an empty JSON object.
        /// </summary>
        public static async Task<List<NameValueViewModel>> GetListProvince()
        {
            List<NameValueViewModel> mdl = new List<NameValueViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProvince", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<NameValueViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Fetches cities for IdProvince as NameValueViewModel items. The default 0 is sent as is,
        /// so a call without an argument asks the server about province 0.
        /// </summary>
        public static async Task<List<NameValueViewModel>> GetListCity(int IdProvince=0)
        {
            List<NameValueViewModel> mdl = new List<NameValueViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    IdProvince= IdProvince,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListCity", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<NameValueViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Saves an address built from the seven given fields plus IdCustomer. Values are sent
        /// exactly as passed, with no trimming or null checks, and Newtonsoft writes a null string
        /// as JSON null.
        /// </summary>
        public static async Task<MessagePage> AdresSaveMobile(string FirstName,string LastName,string Mobile,string Addres,int IdCity,string Phone,string PostalCode)
        {
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer,
                    FirstName = FirstName,
                    LastName = LastName,
                    Mobile = Mobile,
                    Addres = Addres,
                    IdCity = IdCity,
                    Phone = Phone,
                    PostalCode = PostalCode,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "AdresSaveMobile", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Loads bank-payment data for the order whose Guid is Id. It reads nothing from App.model,
        /// so the passed Guid is the only input sent.
        /// </summary>
        public static async Task<LoadDataForPageOrderForBankPayment> GetOrderForBankPayment(Guid Id)
        {
            LoadDataForPageOrderForBankPayment mdl = new LoadDataForPageOrderForBankPayment();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                    Id = Id,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetOrderForBankPayment", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<LoadDataForPageOrderForBankPayment>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Lists the current customer's orders. When offline, the empty list is returned before
        /// IdUser is parsed.
        /// </summary>
        public static async Task<List<OrderUserProfileViewModel>> GetListOrderForUser()
        {
            List<OrderUserProfileViewModel> mdl = new List<OrderUserProfileViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer= IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListOrderForUser", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<OrderUserProfileViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Loads the customer's coupons and then fills two display strings on each item locally, so
        /// callers receive text ready to show alongside the raw fields.
        /// </summary>
        public static async Task<List<CouponViewModel>> DiscountCoupon()
        {
            List<CouponViewModel> mdl = new List<CouponViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "DiscountCoupon", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<CouponViewModel>>(result);
                    // Formatting runs only on a list that was parsed successfully. Items are
                    // changed in place, and FullCoupenNameValue overwrites any value the body
                    // carried.
                    foreach (var item in mdl)
                    {
                        string Val = "";
                        // Type 1 shows Darsad, two spaces and the type name, so Darsad 10 with
                        // CouponTypeName "N" gives "10  N". Any other type id, including 0, takes
                        // the else branch: Amount 5000 gives "5000", then the fixed literal, then
                        // "N".
                        if (item.IdCouponType == 1) Val = item.Darsad + "  " + item.CouponTypeName;
                        else Val = item.Amount + " تومان " + item.CouponTypeName;
                        item.FullCoupenNameValue = Val;
                        // Only a positive DaysLeft appends a newline, the day count and a fixed
                        // suffix to ExpireDateString; 0 or a negative count leaves it unchanged.
                        // For DaysLeft 3 the text gains a newline, "3" and the suffix, and a null
                        // ExpireDateString counts as empty in the concatenation.
                        if(item.DaysLeft > 0)
                        {
                            item.ExpireDateString = item.ExpireDateString + "\n" + item.DaysLeft + "روز مانده";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Lists the customer's favourite products. The result is the empty list when offline, on a
        /// non-success status or after an exception.
        /// </summary>
        public static async Task<List<ProductFavoriteViewModel>> GetListProductFavorite()
        {
            List<ProductFavoriteViewModel> mdl = new List<ProductFavoriteViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductFavorite", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<ProductFavoriteViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Lists ProductNotifyViewModel items for the current customer. DeleteProductNotify removes
        /// an entry by product id rather than by a record id of its own.
        /// </summary>
        public static async Task<List<ProductNotifyViewModel>> GetListProductNotify()
        {
            List<ProductNotifyViewModel> mdl = new List<ProductNotifyViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductNotify", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<ProductNotifyViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Identifies the entry to delete by IdProductFavorite, not by IdProduct as
        /// DeleteProductNotify does, and also sends IdCustomer.
        /// </summary>
        public static async Task<MessagePage> DeleteFavorite(decimal IdProductFavorite)
        {
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdProductFavorite = IdProductFavorite,
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "DeleteFavorite", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Pairs IdProduct with IdCustomer and returns the server's MessagePage unchanged, or the
        /// fallback when offline or on failure.
        /// </summary>
        public static async Task<MessagePage> DeleteProductNotify(decimal IdProduct)
        {
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdProduct = IdProduct,
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "DeleteProductNotify", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Lists the customer's product comments and derives the IsDelete flag on each one after
        /// parsing.
        /// </summary>
        public static async Task<List<ProductCommentViewModel>> GetListProductComment()
        {
            List<ProductCommentViewModel> mdl = new List<ProductCommentViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListProductComment", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<ProductCommentViewModel>>(result);
                    foreach (var item in mdl)
                    {
                        // IsDelete replaces whatever the body held: a comment with IsActive false
                        // gets IsDelete true, and an active one gets false.
                        item.IsDelete = item.IsActive == false;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Deletes one comment identified by IdProductComment, sent together with IdCustomer.
        /// </summary>
        public static async Task<MessagePage> DeleteProductComment(decimal IdProductComment)
        {
            MessagePage mdl = new MessagePage();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdProductComment = IdProductComment,
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "DeleteProductComment", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<MessagePage>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }

        /// <summary>
        /// Lists the current customer's tickets. When offline, the empty list is returned before
        /// IdUser is parsed.
        /// </summary>
        public static async Task<List<TicketViewModel>> GetListTicketCustomer()
        {
            List<TicketViewModel> mdl = new List<TicketViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    IdCustomer = IdCustomer
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListTicketCustomer", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<TicketViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Fetches ticket categories with an empty JSON object as the body and no customer id.
        /// </summary>
        public static async Task<List<TicketCategorieViewModel>> GetListTicketCategorie()
        {
            List<TicketCategorieViewModel> mdl = new List<TicketCategorieViewModel>();
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            try
            {
                var payload = new
                {
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "GetListTicketCategorie", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<List<TicketCategorieViewModel>>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
        /// <summary>
        /// Submits a ticket built from Message, Subject, IdDepartment and the customer id, with no
        /// local check on any of them. As in the SearchKey calls, false also stands for offline, a
        /// non-success status or an exception.
        /// </summary>
        public static async Task<bool> TicketSave(string Message, string Subject,int IdDepartment)
        {
            bool mdl = false;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet) return mdl;
            Guid IdCustomer = Guid.Parse(App.model.IdUser);
            try
            {
                var payload = new
                {
                    Message= Message,
                    Subject= Subject,
                    IdDepartment= IdDepartment,
                    IdCustomer= IdCustomer,
                };
                StringContent data = new StringContent(JsonConvert.SerializeObject(payload), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(Url + "TicketSave", data);
                if (response.IsSuccessStatusCode)
                {
                    string result = await response.Content.ReadAsStringAsync();
                    mdl = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(@"	ERROR {0}", ex.Message);
            }
            return mdl;
        }
    }
}
