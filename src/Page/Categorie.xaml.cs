/*
 * Each time the page appears, it reloads the product categories, puts a made-up "All Category"
 * entry with Id 0 at the top, and binds the result to Itm2; choosing a row opens a
 * CategorieList.List page for that category.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaNor.Services;
using GalsaNor.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Categorie : ContentPage
    {
        public List<ProductCategorieViewModel> Cat { get; set; } = new List<ProductCategorieViewModel>();

        public Categorie()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            // The categories are loaded before base.OnAppearing runs.
            await RefreshCategories();

            base.OnAppearing();
        }

        private async Task RefreshCategories()
        {
            // Cat keeps only the fetched categories, without the added All entry.
            this.Cat = await BLL.GetListProductCategorie();

            // A new list is built on every appearance, so repeat visits never stack extra All
            // entries.
            var Lst = new List<ProductCategorieViewModel>() { AllCategory() };

            Lst.AddRange(this.Cat);

            this.Itm2.ItemsSource = Lst;
        }

        // The item that lists every product.
        internal static ProductCategorieViewModel AllCategory() => new ProductCategorieViewModel() { Id = 0, NameEn = "All Category", NameEnSlug = "all-category", NameFa="همه دسته ها" };

        private void Itm2_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = sender as ListView;
            var it = item.SelectedItem as ProductCategorieViewModel;

            this.Navigation.PushAsync(new CategorieList.List(it));
        }
    }
}
