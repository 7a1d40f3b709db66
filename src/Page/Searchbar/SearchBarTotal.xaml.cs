/*
 * A modal search page lists saved search keys, filters them locally as the user types, and falls
 * back to a product lookup when no saved key matches. Every handler ends in RefreshGrid, which
 * reads the search bar text, chooses the list source, and drops results from an older query by
 * comparing the text before and after each await. The static Mdl list caches the keys and is
 * shared by every instance of the page. The pin, delete and search-button handlers call the BLL
 * service and then refresh, and they swallow any exception.
 */
using System;
using System.Linq;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page.Searchbar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchBarTotal : ContentPage
    {
        public SearchBarTotal()
        {
            InitializeComponent();
            // Shows the cached keys until the first refresh replaces the binding.
            listView.ItemsSource = Mdl;
        }

        /// <summary>
        /// Static, so the cached keys outlive the page and remain the local filter source the next
        /// time it opens.
        /// </summary>
        public  static System.Collections.Generic.List<SearchKeyViewModel> Mdl = new System.Collections.Generic.List<SearchKeyViewModel>();

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    TxtSearchKey.Focus();
                });
                // With an empty search box this reloads Mdl from the service.
                await RefreshGrid();
            }
            catch (Exception) { }

        }

        private async System.Threading.Tasks.Task RefreshGrid()
        {
            // Key snapshots the query so that a reply to an older query is discarded: typing "ab"
            // and then "abc" while the "ab" request is pending leaves the "ab" result unused.
            string Key = TxtSearchKey.Text;
            try
            {
                // The list stays empty while a service call is pending.
                listView.ItemsSource = null;
                if (System.String.IsNullOrWhiteSpace(TxtSearchKey.Text))
                {
                    Mdl = await Services.BLL.GetListSearchKey();
                    if (Key == TxtSearchKey.Text)
                        listView.ItemsSource = Mdl;
                }
                else
                {

                    // The match is ordinal and case-sensitive: "Dog Food" matches "Food" but not
                    // "food".
                    if (Mdl.Any(b => b.Text.Contains(TxtSearchKey.Text)))
                    {
                        listView.ItemsSource = Mdl.Where(b => b.Text.Contains(TxtSearchKey.Text)).ToList();
                    }
                    else
                    {

                        // Reached only when no cached key contains the text. Each product's NameEn
                        // becomes a row whose Pin is "PinCloseIcon".
                        var Products = await Services.BLL.GetListProductByIdCategorie(TxtSearchKey.Text);
                        if (Key != TxtSearchKey.Text)
                            return;

                        listView.ItemsSource = Products.Select(b => new SearchKeyViewModel()
                        {
                            Text = b.NameEn,
                            Pin = "PinCloseIcon"
                        }).ToList();
                    }




                }
            }
            catch (Exception ex)
            {
                // On failure the cached keys come back and the error message is shown as a toast.
                listView.ItemsSource = Mdl;
                DependencyService.Get<Plugin.Toast>().Show(ex.Message);
            }
        }



        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // Closes this modal page.
            await Navigation.PopModalAsync();
        }

        private async void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                await RefreshGrid();
            }
            catch (Exception) { }
        }



        private async void OnListViewItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = e.SelectedItem as SearchKeyViewModel;

        }

        private async void OnListViewItemTapped(object sender, ItemTappedEventArgs e)
        {
            var tappedItem = e.Item as SearchKeyViewModel;
        }

        private async void SearchBar_Focused(object sender, FocusEventArgs e)
        {
        }
        private async void Pin_Clicked(object sender, EventArgs e)
        {
            try
            {
                var btn = (ImageButton)sender;
                if (App.model.IdUser != "00000000-0000-0000-0000-000000000000")
                {
                    // The button's ClassId sets the pin flag, and CommandParameter carries the key
                    // text.
                    bool ret = btn.ClassId == "PinCloseIcon";
                    await Services.BLL.SearchKeyChangePin(btn.CommandParameter.ToString(), ret);
                }

                // Clearing the text makes the refresh reload the keys from the service.
                TxtSearchKey.Text = "";
                await RefreshGrid();

            }
            catch (Exception) { }
        }

        private async void Delete_Clicked(object sender, EventArgs e)
        {
            try
            {
                var btn = (ImageButton)sender;
                if (App.model.IdUser != "00000000-0000-0000-0000-000000000000")
                {
                    await Services.BLL.SearchKeyDelete(btn.CommandParameter.ToString());
                }
                // Cached keys are removed from Mdl. Product rows exist only in the bound list, so
                // they are removed there.
                if (Mdl.Any(b => b.Text == btn.CommandParameter.ToString()))
                {
                    Mdl.Remove(Mdl.First(b => b.Text == btn.CommandParameter.ToString()));
                }
                else
                {
                    var Lst = listView.ItemsSource as System.Collections.Generic.List<SearchKeyViewModel>;
                    Lst.Remove(Lst.FirstOrDefault(b => b.Text == btn.CommandParameter.ToString()));
                }
                await RefreshGrid();

            }
            catch (Exception) { }
        }

        private async void TxtSearchKey_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                // The list refreshes before the typed text is stored as a new key through
                // SearchKeyAdd.
                var sch = (SearchBar)sender;
                listView.ItemsSource = null;
                await RefreshGrid();
                await Services.BLL.SearchKeyAdd(sch.Text);

            }
            catch (Exception) { }
        }
    }
}
