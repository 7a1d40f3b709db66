/*
 * Builds the right-to-left main page in code: a search bar above a scrolling column that holds an
 * image carousel and five titled cover-flow sections. The carousel and cover-flows bind their
 * ItemsSource by path (SlideShow, Step1 to Step5), so their items come from whatever
 * BindingContext the page is given. Four of the cover-flow templates come from template objects
 * that receive this page as root. Focusing the search bar raises SearchBar_Focused.
 */
using PanCardView.Controls;

using System;






using Xamarin.Essentials;

using Xamarin.Forms;

using Xamarin.Forms.Xaml;



namespace GalsaNor.Page

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Page\\Main.xaml")]

    public partial class Main : ContentPage

    {

        /// <summary>
        /// This colour is shared by the search frame border, the outline of inactive indicators and
        /// every section header.
        /// </summary>
        private static readonly Color AccentColor = Color.FromHex("#690a3d");
        private PanCardView.CarouselView carouselView;
        /// <summary>
        /// Itm4 is the only cover-flow whose template comes from this page's own LoadDataTemplate
        /// rather than from a template object.
        /// </summary>
        private PanCardView.CoverFlowView Itm1, Itm2, Itm3, Itm4, Itm5;

        public Main()

        {

            InitializeComponent();

        }

        /// <summary>
        /// The shift is 550 on tablets, 650 on desktop and 175 otherwise. The indicator styles must
        /// be added to Resources before the IndicatorsControl reads them by key, or that lookup
        /// fails.
        /// </summary>
        private void InitializeComponent()
        {
            double positionShift = Device.Idiom == TargetIdiom.Tablet ? 550 : Device.Idiom == TargetIdiom.Desktop ? 650 : 175;

            var activeIndicator = new Style(typeof(Frame));
            activeIndicator.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Gold });
            var inactiveIndicator = new Style(typeof(Frame));
            inactiveIndicator.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            inactiveIndicator.Setters.Add(new Setter { Property = Frame.OutlineColorProperty, Value = AccentColor });
            Resources = new ResourceDictionary();
            Resources.Add("ActiveIndicator", activeIndicator);
            Resources.Add("InactiveIndicator", inactiveIndicator);

            Shell.SetNavBarIsVisible(this, false);
            Visual = VisualMarker.Material;
            FlowDirection = FlowDirection.RightToLeft;

            var searchBar = new SearchBar
            {
                HeightRequest = 40,
                BackgroundColor = Color.White,
                TextColor = Color.FromHex("#b7b7b7"),
                FlowDirection = FlowDirection.RightToLeft,
                Placeholder = "جستجو در همه بازی ها",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(SearchBar)),
                Keyboard = Keyboard.Default
            };
            searchBar.Focused += SearchBar_Focused;

            var searchFrame = new Frame
            {
                BorderColor = AccentColor,
                CornerRadius = 10,
                Margin = new Thickness(8, 8, 8, 2),
                Padding = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = searchBar
            };

            var searchLayout = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { searchFrame }
            };

            carouselView = new PanCardView.CarouselView();
            carouselView.SetBinding(PanCardView.CardsView.ItemsSourceProperty, "SlideShow");
            carouselView.ItemTemplate = CreateImageItemTemplate();
            carouselView.Children.Add(new LeftArrowControl { ToFadeDuration = 2000 });
            carouselView.Children.Add(new RightArrowControl { ToFadeDuration = 2000 });
            carouselView.Children.Add(new IndicatorsControl
            {
                ToFadeDuration = 4000,
                SelectedIndicatorStyle = (Style)Resources["ActiveIndicator"],
                UnselectedIndicatorStyle = (Style)Resources["InactiveIndicator"]
            });

            Itm1 = CreateCoverFlow("Step1", positionShift, new DataTemplate(new FeaturedTemplate { root = this }.LoadDataTemplate));
            Itm2 = CreateCoverFlow("Step2", positionShift, new DataTemplate(new LatestTemplate { root = this }.LoadDataTemplate));
            Itm3 = CreateCoverFlow("Step3", positionShift, new DataTemplate(new MostViewedTemplate { root = this }.LoadDataTemplate));
            Itm4 = CreateCoverFlow("Step4", positionShift, new DataTemplate(LoadDataTemplate));
            Itm5 = CreateCoverFlow("Step5", positionShift, new DataTemplate(new PopularTemplate { root = this }.LoadDataTemplate));

            var itemsLayout = new StackLayout
            {
                Children =
                {
                    carouselView,
                    CreateSection("محصولات برجسته", Itm1, new Thickness(0, 5, 0, 0), false),
                    CreateSection("آخرین محصولات", Itm2, new Thickness(0, 20, 0, 0), true),
                    CreateSection("پربازدید ترین ها", Itm3, new Thickness(0, 20, 0, 0), true),
                    CreateSection("پرامتیازترین ها", Itm4, new Thickness(0, 20, 0, 0), true),
                    CreateSection("محبوب ترین ها", Itm5, new Thickness(0, 20, 0, 0), true)
                }
            };

            Content = new StackLayout
            {
                Margin = 5,
                Padding = 0,
                Children =
                {
                    searchLayout,
                    new ScrollView { Padding = 0, Margin = 0, Content = itemsLayout }
                }
            };
        }

        private static PanCardView.CoverFlowView CreateCoverFlow(string itemsPath, double positionShift, DataTemplate template)
        {
            var view = new PanCardView.CoverFlowView
            {
                PositionShiftValue = positionShift,
                IsCyclical = true
            };
            // With a TwoWay binding, a change to ItemsSource on the view is written back to the
            // bound path.
            view.SetBinding(PanCardView.CardsView.ItemsSourceProperty, itemsPath, BindingMode.TwoWay);
            view.ItemTemplate = template;
            return view;
        }

        /// <summary>
        /// Only the first section is built with expand false, so it keeps its fixed 350 height and
        /// gets a white inner background instead of fill-and-expand options.
        /// </summary>
        private static Frame CreateSection(string title, PanCardView.CoverFlowView items, Thickness margin, bool expand)
        {
            var header = new Frame
            {
                Padding = 0,
                Margin = 0,
                BackgroundColor = AccentColor,
                HeightRequest = 40,
                Content = new Label
                {
                    Text = title,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontAttributes = FontAttributes.Bold
                }
            };

            var layout = new StackLayout
            {
                Padding = 0,
                Margin = 0,
                Children = { header, items }
            };

            var section = new Frame
            {
                CornerRadius = 5,
                Padding = 0,
                Margin = margin,
                HeightRequest = 350,
                Content = layout
            };

            if (expand)
            {
                section.HorizontalOptions = LayoutOptions.FillAndExpand;
                section.VerticalOptions = LayoutOptions.FillAndExpand;
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;
                layout.VerticalOptions = LayoutOptions.FillAndExpand;
            }
            else
            {
                layout.BackgroundColor = Color.White;
            }

            return section;
        }

        /// <summary>
        /// All four sort handlers do the same thing: each pushes the same list of every category,
        /// whatever order its name suggests.
        /// </summary>
        private void LowToTop(object sender, EventArgs e)
        {
            Navigation.PushAsync(new CategorieList.List(Categorie.AllCategory()));
        }
        private void TopToLow(object sender, EventArgs e)
        {
            Navigation.PushAsync(new CategorieList.List(Categorie.AllCategory()));
        }
        private void NewToOld(object sender, EventArgs e)
        {
            Navigation.PushAsync(new CategorieList.List(Categorie.AllCategory()));
        }
        private void OldToNew(object sender, EventArgs e)
        {
            Navigation.PushAsync(new CategorieList.List(Categorie.AllCategory()));
        }
    }

}
