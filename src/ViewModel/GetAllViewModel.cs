/*
 * Holds the data shapes that the service layer returns for the home page, slide show, search,
 * coupons, category paging and the cart, plus HamePageMultiViewModel, which loads five home-page
 * product lists and the slide show. Most types are plain property bags. HomePageViewModel and
 * GetListProductByCategorieModel raise change notifications only from TedadDarBag, so a view can
 * update that count in place while the rest of each item stays as loaded. HamePageMultiViewModel
 * awaits its BLL calls one after another and then raises one notification covering all of its
 * properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GalsaNor.Services;

namespace GalsaNor.ViewModel
{
    /// <summary>
    /// Home-page product item; only TedadDarBag raises a change event, since the other members are
    /// auto-properties.
    /// </summary>
    public class HomePageViewModel : INotifyPropertyChanged
    {
        #region Methods
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Stores the value and raises PropertyChanged only when it differs under the default
        /// equality comparer, and returns whether it changed; setting 3 twice notifies once.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
        #endregion
        //=============================================================
        public decimal Inventory { get; set; }
        public int MaxSelect { get; set; }
        public string NameFa { get; set; }
        public string NameEn { get; set; }
        public string NameEnSlug { get; set; }
        public string ImageName { get; set; }
        public string Title { get; set; }
        public string Alt { get; set; }
        public decimal TotalPrice { get; set; }
        public int IdTypeDisplay { get; set; }
        public int ValueDisplay { get; set; }
        public int TotalPriceDisplay { get; set; }
        public int Rating { get; set; }

        public int IdProductHomePageType { get; set; }
        public bool IsNewProduct { get; set; }
        public bool IsAuction { get; set; }
        public bool IsSpecial { get; set; }
        public int IdProduct { get; set; }
        public int IdProductInventory { get; set; }
        int tedadDarBag;
        public int TedadDarBag
        {
            set => SetProperty(ref tedadDarBag, value);
            get => tedadDarBag;
        }
        //=============================================================
    }
    //=================================================================

    public class SlideShowViewModel
    {
        /// <summary>
        /// Slide-show entry as returned by BLL.GetListSlideShow; it has no change notification, so
        /// edits made after binding do not reach the view.
        /// </summary>
        public int Id { get; set; }
        public string Title { get; set; }
        public string TitleBtnCick { get; set; }
        public string AddressUrl { get; set; }
        public string Image { get; set; }
        public DateTime CreateDate { get; set; }
        public bool IsActive { get; set; }
        public string SlideTypeName { get; set; }
        public int IdTypeSlider { get; set; }
    }


    public class Search_HandlerViewModel
    {
        public string NameFa { get; set; }
        public string NameEn { get; set; }
        public string NameEnSlug { get; set; }
    }
    //=================================================================   
    public class MessagePage
    {
        public bool  Status { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public int TedadProduct  { get; set; }
    }
    //=================================================================
    public class MessagePage2
    {
        /// <summary>
        /// Same status, title and body as MessagePage, plus account fields that SecurityViewModel
        /// and NamayandeViewModel also carry under the same names.
        /// </summary>
        public bool Status { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string Key { get; set; }
        public string Email { get; set; }
        public bool IsNamayande { get; set; }
        public int Darsad { get; set; }
        public int Ghymat { get; set; }
        public string NamayandeType { get; set; }
        public int CodeIntroduced { get; set; }
    }
    //=================================================================
    public class ProductCategorieViewModel
    {
        public string NameEnSlug { get; set; }
        public string NameFa { get; set; }
        public string NameEn { get; set; }
        public int Id { get; set; }
    }
    //=================================================================

    public class CouponViewModel
    {
        public int R { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Coupon row; ExpireDate, ExpireDateString and DaysLeft, and likewise UsedNumber and
        /// Remained, are stored as given, with nothing here keeping them in step.
        /// </summary>
        public string CouponName { get; set; }
        public string CouponCode { get; set; }
        public int Darsad { get; set; }
        public int Amount { get; set; }
        public int Quantity { get; set; }
        public DateTime ExpireDate { get; set; }
        public string ExpireDateString { get; set; }
        public bool IsActive { get; set; }
        public Guid? IdCustomer { get; set; }
        public int IdCouponType { get; set; }
        public string CouponTypeName { get; set; }
        public string CustomerEmail { get; set; }
        public int DaysLeft { get; set; }
        public int UsedNumber { get; set; }
        public int Remained { get; set; }
        public long DiscountOrder { get; set; }
        public string FullCoupenNameValue { get; set; }


    }
    //=================================================================
    public class ProductByIdCategoriePageLoad
    {
        /// <summary>
        /// One page of a category listing; CategorieListViewModel treats an empty
        /// ProductByCategorie as the end and shows TotalRows in its progress toast.
        /// </summary>
        public int PageSize { get; set; }
        public int CurentPage { get; set; }
        public string KeySearch { get; set; }
        public int TotalRows { get; set; }
        /// <summary>
        /// Starts as an empty list, so a page built without items reads as empty rather than null.
        /// </summary>
        public List<GetListProductByCategorieModel> ProductByCategorie { get; set; }= new List<GetListProductByCategorieModel>();

    }
    //=================================================================
    public class GetListProductByCategorieModel : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the calling member's name, filled in through
        /// CallerMemberName.
        /// </summary>
        void onPropertyChanged([CallerMemberName]string propertyName = null)
                   {
                       if (PropertyChanged != null)
                           {
                               PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                           }
                    }


        public decimal Inventory { get; set; }

       
        public int MaxSelect { get; set; }

        public string NameFa { get; set; }

        public string NameEn { get; set; }

       
        public string NameEnSlug { get; set; }

        public string ImageName { get; set; }

        public string Title { get; set; }

        public string Alt { get; set; }

        /// <summary>
        /// TotalPrice is nullable here but not in HomePageViewModel, and IdProduct and
        /// IdProductInventory are decimal rather than int, so values moved between the two types
        /// need conversion.
        /// </summary>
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
        int tedadDarBag;
        public int TedadDarBag
        {
            set
            {
                // Only a real change notifies, matching SetProperty in HomePageViewModel.
                if (value != tedadDarBag)
                {
                    tedadDarBag = value;
                    onPropertyChanged();
                }
            } 
            get=>tedadDarBag;
        }
    }
    //=================================================================
    public class HamePageMultiViewModel: INotifyPropertyChanged
    {
        #region Methods
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region Properties

        /// <summary>
        /// The five Step lists hold home-page sections 1 to 5 in that order; their setters raise no
        /// event, so a replacement is only seen through the notification at the end of
        /// MethosFillStep.
        /// </summary>
        public ObservableCollection<HomePageViewModel> Step1
        { get; set; } = new ObservableCollection<HomePageViewModel>();
        public ObservableCollection<HomePageViewModel> Step2
        { get; set; } = new ObservableCollection<HomePageViewModel>();
        public ObservableCollection<HomePageViewModel> Step3
        { get; set; } = new ObservableCollection<HomePageViewModel>();
        public ObservableCollection<HomePageViewModel> Step4
        { get; set; } = new ObservableCollection<HomePageViewModel>();
        public ObservableCollection<HomePageViewModel> Step5
        { get; set; } = new ObservableCollection<HomePageViewModel>();

        public ObservableCollection<SlideShowViewModel> SlideShow
        { get; set; } = new ObservableCollection<SlideShowViewModel>();
        #endregion
        public HamePageMultiViewModel()
        {
            // Starts loading without awaiting it, so the constructor returns with empty
            // collections, and the discarded task's result of 1 is never read.
            _ = MethosFillStep();
        }
        private async Task<int> MethosFillStep()
        {
            // Sections are fetched one after another, so nothing is assigned until all five
            // replies and the slide show have arrived.
            List<HomePageViewModel> H1 = await BLL.GetListProductHomePageSelect(1);
            List<HomePageViewModel> H2 = await BLL.GetListProductHomePageSelect(2);
            List<HomePageViewModel> H3 = await BLL.GetListProductHomePageSelect(3);
            List<HomePageViewModel> H4 = await BLL.GetListProductHomePageSelect(4);
            List<HomePageViewModel> H5 = await BLL.GetListProductHomePageSelect(5);
            // New collections replace the initial empty ones rather than filling them, so a view
            // keeps showing the old instances until it re-reads the properties.
            Step1 = new ObservableCollection<HomePageViewModel>(H1);
            Step2 = new ObservableCollection<HomePageViewModel>(H2);
            Step3 = new ObservableCollection<HomePageViewModel>(H3);
            Step4 = new ObservableCollection<HomePageViewModel>(H4);
            Step5 = new ObservableCollection<HomePageViewModel>(H5);

            List<SlideShowViewModel> Show = await BLL.GetListSlideShow(1);
            SlideShow = new ObservableCollection<SlideShowViewModel>(Show);
            // An empty property name tells binding that every property changed, so all Step lists
            // and SlideShow are re-read at once.
            OnPropertyChanged(string.Empty);

            return 1;
        }
    }

    //=================================================================
    public class SearchKeyViewModel
    {
        public string Text { get; set; }
        public string Pin { get; set; }

    }
    //=================================================================

    public class ShoppingCartViewModel
    {
        /// <summary>
        /// Cart line; nothing here keeps Tedad within MaxSelect.
        /// </summary>
        public decimal IdProduct { get; set; } 
        public string NameFa { get; set; } 
        public string NameEn { get; set; } 
        public int Tedad { get; set; } 
        public string ImageName { get; set; } 
        public decimal? TotalPrice { get; set; } 
        public int MaxSelect { get; set; } 
    }


}
