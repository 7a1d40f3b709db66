/*
 * Declares the data shapes for the user profile area: dashboard counters, the side-menu header,
 * orders with their payment detail, addresses, comments, favorites, product notifications and
 * tickets. It also declares SecurityViewModel, which holds the signed-in account's state. Order,
 * comment, favorite and ticket types are plain property bags whose dates come as ready-made text
 * or as day, month and year parts. CustomerAddresViewModel notifies only when IsActive really
 * changes. SecurityViewModel notifies on every set and swallows exceptions thrown by its handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace GalsaNor.ViewModel
{
    /// <summary>
    /// Plain counters for the profile dashboard; changing one after binding raises no event.
    /// </summary>
    public class ProfileIndexVideModel
    {
        public int OrderOk { get; set; }
        public int OrderNo { get; set; }
        public int Favorite { get; set; }
        public int Comment { get; set; }
        public int ProductNotify { get; set; }
        public int TicketOpen { get; set; }
        public int TicketReplay { get; set; }
        public int TicketClose { get; set; }
        public int CouponOk { get; set; }
        public int CouponNo { get; set; }
    }
    //=================================================================
    public class RightMenuUserProfile
    {
        public string Image { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// CodeIntroduced is decimal here but int in MessagePage2 and SecurityViewModel, so copying
        /// it across needs an explicit conversion, which throws OverflowException for values
        /// outside the int range.
        /// </summary>
        public decimal CodeIntroduced { get; set; }
        /// <summary>
        /// Left null unless assigned, since no initializer creates it.
        /// </summary>
        public NamayandeViewModel Namayande { get; set; }

    }
    //=================================================================
    public class NamayandeViewModel
    {
        /// <summary>
        /// Same Namayande fields as SecurityViewModel and MessagePage2, plus BodyText.
        /// </summary>
        public bool IsNamayande { get; set; }
        public int Darsad { get; set; }
        public int Ghymat { get; set; }
        public string NamayandeType { get; set; }
        public string BodyText { get; set; }
    }
    //=================================================================

    public class OrderUserProfileViewModel
    {
        /// <summary>
        /// Order summary row; CreateDate comes as text, and CostPost, TotalCost and
        /// DiscountCouponPrice are nullable, so an absent amount stays distinct from zero.
        /// </summary>
        public Guid Id { get; set; }
        public decimal ShomareSefaresh { get; set; }
        public string CreateDate { get; set; }
        public int? CostPost { get; set; }
        public decimal? TotalCost { get; set; }
        public string CouponCode { get; set; }
        public decimal? DiscountCouponPrice { get; set; }
        public string Addres { get; set; }
        public string Mobile { get; set; }
        public string FullName { get; set; }
        public int IdOrderStatus { get; set; }
        public string OrderStatus { get; set; }
        public string ShomareMarsoleh { get; set; }
    }

    //=================================================================
    public class NameValueViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
    //=================================================================
    public class LoadDataForPageOrderForBankPayment
    {
        /// <summary>
        /// Master and Detail are public fields created up front, so they can be read before any
        /// data is assigned without a null check.
        /// </summary>
        public OrderForBankPaymentMaster Master = new OrderForBankPaymentMaster();
        public List<OrderForBankPaymentDetail> Detail = new List<OrderForBankPaymentDetail>();
    }
    public class OrderForBankPaymentDetail
    {
        /// <summary>
        /// Row is nullable, and TotalCost is stored as given rather than derived from Tedad times
        /// UnitPrice.
        /// </summary>
        public int? Row { get; set; }
        public int Tedad { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? TotalCost { get; set; }
        public string NameFa { get; set; }
        public string NameEn { get; set; }
        public string ImageName { get; set; }
    }
    public class OrderForBankPaymentMaster
    {
        /// <summary>
        /// Repeats the fields of OrderUserProfileViewModel and adds Email.
        /// </summary>
        public Guid Id { get; set; }
        public decimal ShomareSefaresh { get; set; }
        public string CreateDate { get; set; }
        public int? CostPost { get; set; }
        public decimal? TotalCost { get; set; }
        public string CouponCode { get; set; }
        public decimal? DiscountCouponPrice { get; set; }
        public string Addres { get; set; }
        public string Mobile { get; set; }
        public string FullName { get; set; }
        public string ShomareMarsoleh { get; set; }
        public string OrderStatus { get; set; }
        public int IdOrderStatus { get; set; }
        public string Email { get; set; }
    }
    //=================================================================

    public class CustomerAddresViewModel : INotifyPropertyChanged
    {
        #region Methods

        /// <summary>
        /// Id is decimal while IdCity and IdProvince are int; TotalAdress is a separate value, not
        /// built from the other parts here.
        /// </summary>
        public decimal Id { get; set; }
        public string FullName { get; set; }
        public string Addres { get; set; }
        public string PostalCode { get; set; }
        public string Phone { get; set; }
        public string Mobile { get; set; }
        public string CityName { get; set; }
        public string ProvinceName { get; set; }
        public int IdCity { get; set; }
        public int IdProvince { get; set; }
        public string TotalAdress { get; set; }
        /// <summary>
        /// Only IsActive raises change events; editing any other member after binding leaves the
        /// view unchanged.
        /// </summary>
        bool isActive;
        #endregion
        public bool IsActive
        {
            set
            {
                // Goes through SetProperty, so setting true twice raises one notification.
                SetProperty(ref isActive, value);

            }
            get => isActive;
        }



        public event PropertyChangedEventHandler PropertyChanged;
        bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Static object.Equals boxes both values and compares them, so true equals true, and
            // two nulls also count as equal and raise nothing.
            if (Equals(storage, value)) return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
    //=================================================================
    public class ProductCommentViewModel
    {
        /// <summary>
        /// The date arrives twice, as CreateDate text and as DayNumber, MonthName and YearNumber,
        /// and nothing here keeps the two in step.
        /// </summary>
        public decimal? Id { get; set; }
        public decimal? IdParent { get; set; }
        public string Description { get; set; }
        public string CreateDate { get; set; }
        public string EmailCustomer { get; set; }
        public string EmailAdmin { get; set; }
        public string UserName { get; set; }
        public bool? IsChild { get; set; }
        public int DayNumber { get; set; }
        public int YearNumber { get; set; }
        public string MonthName { get; set; }
        public string NameFa { get; set; }
        public string NameEnSlug { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsDelete { get; set; }
        public decimal IdProduct { get; set; }
    }
    //=================================================================
    public class ProductNotifyViewModel
    {
        /// <summary>
        /// Same product fields as GetListProductByCategorieModel but without Rating, TedadDarBag or
        /// change notification.
        /// </summary>
        public decimal Inventory { get; set; }
        public int MaxSelect { get; set; }
        public string NameFa { get; set; }
        public string NameEn { get; set; }
        public string NameEnSlug { get; set; }
        public string ImageName { get; set; }
        public string Title { get; set; }
        public string Alt { get; set; }
        public decimal? TotalPrice { get; set; }
        public int IdTypeDisplay { get; set; }
        public long ValueDisplay { get; set; }
        public long TotalPriceDisplay { get; set; }
        public bool IsNewProduct { get; set; }
        public bool IsAuction { get; set; }
        public bool IsSpecial { get; set; }
        public decimal IdProduct { get; set; }
        public decimal IdProductInventory { get; set; }
    }
    //=================================================================


    public class TicketCategorieViewModel
    {
        public int Id
        {
            get;
            set;
        }
        public string Title {
            get;
            set;
        }
    }
    //=================================================================
    public class ProductFavoriteViewModel
    {
        /// <summary>
        /// Product fields like ProductNotifyViewModel plus Rating, the favorite's own id, Email and
        /// the date in text and parts.
        /// </summary>
        public decimal Inventory { get; set; }
        public int MaxSelect { get; set; }
        public string NameFa { get; set; }
        public string NameEn { get; set; }
        public string NameEnSlug { get; set; }
        public string ImageName { get; set; }
        public string Title { get; set; }
        public string Alt { get; set; }
        public decimal? TotalPrice { get; set; }
        public int IdTypeDisplay { get; set; }
        public long ValueDisplay { get; set; }
        public long TotalPriceDisplay { get; set; }
        public int Rating { get; set; }
        public bool IsNewProduct { get; set; }
        public bool IsAuction { get; set; }
        public bool IsSpecial { get; set; }
        public decimal IdProduct { get; set; }
        public decimal IdProductInventory { get; set; }
        public string Email { get; set; }
        public string FavoriteDate { get; set; }
        public int DayNumber { get; set; }
        public int YearNumber { get; set; }

        public string MonthName { get; set; }
        public decimal IdProductFavorite { get; set; }
    }

    //=================================================================
    public class TicketViewModel
    {
        /// <summary>
        /// Ticket message; IdParent and IdStatus are nullable, and status and category arrive as
        /// display text in TicketStatus and TicketCategorie.
        /// </summary>
        public decimal Id { get; set; }
        public decimal? IdParent { get; set; }
        public string CreateDate { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public int? IdStatus { get; set; }
        public string TicketCategorie { get; set; }
        public string TicketStatus { get; set; }
        public bool IsAnyDelete { get; set; }
        public string EmailAdmin { get; set; }
        public string EmailCustomer { get; set; }

    }
    //=================================================================

    public class SecurityViewModel : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The catch stops a subscriber's exception from leaving any setter; when one handler
        /// throws, handlers later in the invocation list are not called for that change.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception)
            {
            }
        }
        bool isExitAcount;
        /// <summary>
        /// Every setter here stores the value and notifies even when it is unchanged, so setting
        /// IsLogin to true twice raises two events.
        /// </summary>
        public bool IsExitAcount
        {
            get { return isExitAcount; }

            set
            {
                isExitAcount = value;
                RaisePropertyChanged();
            }
        }
        bool isLogin;
        public bool IsLogin
        {
            get { return isLogin; }

            set
            {
                isLogin = value;
                RaisePropertyChanged();
            }
        }
        bool isRegister;
        public bool IsRegister
        {
            get { return isRegister; }

            set
            {
                isRegister = value;
                RaisePropertyChanged();
            }
        }
        string email;
        public string Email
        {
            get { return email; }

            set
            {
                try
                {
                    email = value;
                    RaisePropertyChanged();
                }
                catch (Exception)
                {
                }
            }
        }
        string idUser;
        public string IdUser
        {
            get { return idUser; }

            set
            {
                idUser = value;

                RaisePropertyChanged();
            }
        }

        bool status;
        public bool Status
        {
            get { return status; }

            set
            {
                status = value;
                RaisePropertyChanged();
            }
        }
        string password;
        /// <summary>
        /// JsonIgnore makes Newtonsoft.Json leave the password out when serializing this object and
        /// skip it when reading JSON into it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Password
        {
            get { return password; }

            set
            {
                try
                {
                    password = value;
                    RaisePropertyChanged();
                }
                catch (Exception)
                {
                }
            }
        }
        bool isNamayande;
        public bool IsNamayande
        {
            get { return isNamayande; }

            set
            {
                isNamayande = value;
                RaisePropertyChanged();
            }
        }
        int darsad;
        public int Darsad
        {
            get { return darsad; }

            set
            {
                darsad = value;
                RaisePropertyChanged();
            }
        }
        int ghymat;
        public int Ghymat
        {
            get { return ghymat; }

            set
            {
                ghymat = value;
                RaisePropertyChanged();
            }
        }
        string namayandeType;
        public string NamayandeType
        {
            get { return namayandeType; }

            set
            {
                namayandeType = value;
                RaisePropertyChanged();
            }
        }

        int codeIntroduced;
        public int CodeIntroduced
        {
            get { return codeIntroduced; }

            set
            {
                codeIntroduced = value;
                RaisePropertyChanged();
            }
        }
    }
}
