/*
 * Pages one category's products into ListItems for a bindable list. The load-more command runs
 * GetNextPageOfData, which uses IsRefreshing as a guard and then calls Initialize. Initialize asks
 * the service for the next page number and appends the items it gets back. PageIndex counts the
 * pages already appended, and IsEnd stops further requests once a page comes back empty or null.
 * IsRefreshing raises change notifications, so a bound view can show and clear its busy state.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalsaNor.ViewModel
{
    public class CategorieListViewModel : INotifyPropertyChanged
    {
        //==========================================================================
        public ObservableCollection<GetListProductByCategorieModel> ListItems { get; set; }
       = new ObservableCollection<GetListProductByCategorieModel>();
        /// <summary>
        /// Number of the last page appended; zero means none yet, so the first request asks for
        /// page 1.
        /// </summary>
        private int PageIndex { get; set; } = 0;
        /// <summary>
        /// Set when a request returns no rows; from then on Initialize returns at once, and nothing
        /// in this class clears it after construction.
        /// </summary>
        private bool IsEnd { get; set; } = false;
        public ICommand LoadMoreDataCommand
        {
            get { return new Command(GetNextPageOfData); }
        }
        public CategorieListViewModel(string NameEnSlug)
        {
            this.NameEnSlug = NameEnSlug;
            IsEnd = false;

        }
        //==========================================================================
        private string NameEnSlug { get; set; }
        //==========================================================================
        private bool isRefreshing;
        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                isRefreshing = value;

                OnPropertyChanged("IsRefreshing");
            }
        }
        //==========================================================================
        private async void GetNextPageOfData()
        {
            // Drops a second trigger while a load is still running, so the same page is not
            // requested and appended twice.
            if (IsRefreshing) return;
            IsRefreshing = true;

            await Initialize();

            IsRefreshing = false;
        }
        //==========================================================================
        public async Task Initialize()
        {
            if (IsEnd) return;
            // Example: after two appended pages PageIndex is 2, so page 3 is requested here.
            ProductByIdCategoriePageLoad PL = await Services.BLL.GetListProductForCategorie(NameEnSlug, PageIndex + 1);
            if (PL != null && PL.ProductByCategorie.Count > 0)
            {
                // The index moves on only after rows arrive, so a null or empty reply leaves it
                // unchanged and sets IsEnd instead.
                PageIndex++;
                // Running total for the toast: 20 items already listed plus 20 new gives 40, which
                // is shown with TotalRows from the reply.
                int countnow = ListItems.Count + PL.ProductByCategorie.Count;
                foreach (var item in PL.ProductByCategorie)
                {
                    ListItems.Add(item);
                }
                DependencyService.Get<Plugin.Toast>(DependencyFetchTarget.GlobalInstance).Show(countnow+" از "+ PL.TotalRows);
            }
            else
            {
                IsEnd = true;
            }
        }
        //==========================================================================
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
