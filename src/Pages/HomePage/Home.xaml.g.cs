#pragma warning disable 1591

namespace GalsaNor.Pages.HomePage {
    using Xam.Plugin.TabView;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class Home : Xamarin.Forms.ContentPage {
        
        private void InitializeComponent() {
            Xamarin.Forms.Internals.INameScope __namescope = Xamarin.Forms.Internals.NameScope.GetNameScope(this);
            if (__namescope == null)
                Xamarin.Forms.Internals.NameScope.SetNameScope(this, (__namescope = new Xamarin.Forms.Internals.NameScope()));
            ((Xamarin.Forms.Internals.INameScope)__namescope).RegisterName("MenuItem1", (MenuItem1 = new Xamarin.Forms.ToolbarItem()));
            if (MenuItem1.StyleId == default(string)) MenuItem1.StyleId = "MenuItem1";
            ((Xamarin.Forms.Internals.INameScope)__namescope).RegisterName("carouselView", (carouselView = new Xamarin.Forms.CarouselView()));
            if (carouselView.StyleId == default(string)) carouselView.StyleId = "carouselView";
            ((Xamarin.Forms.Internals.INameScope)__namescope).RegisterName("theTabView", (theTabView = new Xam.Plugin.TabView.TabViewControl()));
            if (theTabView.StyleId == default(string)) theTabView.StyleId = "theTabView";

            GalsaNor.ViewModel.System.Search_Handler _SearchHandler = new GalsaNor.ViewModel.System.Search_Handler();
            Xamarin.Forms.DataTemplate _DataTemplate_1 = new Xamarin.Forms.DataTemplate();
            Xamarin.Forms.IndicatorView _IndicatorView = new Xamarin.Forms.IndicatorView();
            Xamarin.Forms.StackLayout _StackLayout_1 = new Xamarin.Forms.StackLayout();

            Xamarin.Forms.GridItemsLayout _GridItemsLayout_1 = new Xamarin.Forms.GridItemsLayout(Xamarin.Forms.ItemsLayoutOrientation.Vertical);
            Xamarin.Forms.DataTemplate _DataTemplate_2 = new Xamarin.Forms.DataTemplate();
            Xamarin.Forms.Label _Label_1 = new Xamarin.Forms.Label();
            Xamarin.Forms.StackLayout _StackLayout_2 = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.CollectionView _CollectionView_1 = new Xamarin.Forms.CollectionView();
            Xamarin.Forms.StackLayout _StackLayout_3 = new Xamarin.Forms.StackLayout();
            Xam.Plugin.TabView.TabItem _TabItem_1 = new Xam.Plugin.TabView.TabItem();

            Xamarin.Forms.GridItemsLayout _GridItemsLayout_2 = new Xamarin.Forms.GridItemsLayout(Xamarin.Forms.ItemsLayoutOrientation.Vertical);
            Xamarin.Forms.DataTemplate _DataTemplate_3 = new Xamarin.Forms.DataTemplate();
            Xamarin.Forms.Label _Label_2 = new Xamarin.Forms.Label();
            Xamarin.Forms.StackLayout _StackLayout_4 = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.CollectionView _CollectionView_2 = new Xamarin.Forms.CollectionView();
            Xamarin.Forms.StackLayout _StackLayout_5 = new Xamarin.Forms.StackLayout();
            Xam.Plugin.TabView.TabItem _TabItem_2 = new Xam.Plugin.TabView.TabItem();

            Xamarin.Forms.GridItemsLayout _GridItemsLayout_3 = new Xamarin.Forms.GridItemsLayout(Xamarin.Forms.ItemsLayoutOrientation.Vertical);
            Xamarin.Forms.DataTemplate _DataTemplate_4 = new Xamarin.Forms.DataTemplate();
            Xamarin.Forms.Label _Label_3 = new Xamarin.Forms.Label();
            Xamarin.Forms.StackLayout _StackLayout_6 = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.CollectionView _CollectionView_3 = new Xamarin.Forms.CollectionView();
            Xam.Plugin.TabView.TabItem _TabItem_3 = new Xam.Plugin.TabView.TabItem();

            Xamarin.Forms.GridItemsLayout _GridItemsLayout_4 = new Xamarin.Forms.GridItemsLayout(Xamarin.Forms.ItemsLayoutOrientation.Vertical);
            Xamarin.Forms.DataTemplate _DataTemplate_5 = new Xamarin.Forms.DataTemplate();
            Xamarin.Forms.Label _Label_4 = new Xamarin.Forms.Label();
            Xamarin.Forms.StackLayout _StackLayout_7 = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.CollectionView _CollectionView_4 = new Xamarin.Forms.CollectionView();
            Xam.Plugin.TabView.TabItem _TabItem_4 = new Xam.Plugin.TabView.TabItem();

            Xamarin.Forms.GridItemsLayout _GridItemsLayout_5 = new Xamarin.Forms.GridItemsLayout(Xamarin.Forms.ItemsLayoutOrientation.Vertical);
            Xamarin.Forms.DataTemplate _DataTemplate_6 = new Xamarin.Forms.DataTemplate();
            Xamarin.Forms.Label _Label_5 = new Xamarin.Forms.Label();
            Xamarin.Forms.StackLayout _StackLayout_8 = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.CollectionView _CollectionView_5 = new Xamarin.Forms.CollectionView();
            Xam.Plugin.TabView.TabItem _TabItem_5 = new Xam.Plugin.TabView.TabItem();

            Xamarin.Forms.StackLayout _StackLayout_9 = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.StackLayout _StackLayout_10 = new Xamarin.Forms.StackLayout();
            Xamarin.Forms.ScrollView _ScrollView_1 = new Xamarin.Forms.ScrollView();

            this.SetValue(Xamarin.Forms.VisualElement.VisualProperty, new Xamarin.Forms.VisualTypeConverter().ConvertFromInvariantString("Material"));

            MenuItem1.Order = Xamarin.Forms.ToolbarItemOrder.Primary;
            MenuItem1.SetValue(Xamarin.Forms.MenuItem.IconProperty, new Xamarin.Forms.FileImageSourceConverter().ConvertFromInvariantString("cart.webp"));
            MenuItem1.SetValue(Xamarin.Forms.MenuItem.TextProperty, "");
            MenuItem1.Priority = 0;
            MenuItem1.Clicked += this.MenuItem1_Clicked;
            this.ToolbarItems.Add(MenuItem1);

            _SearchHandler.SetValue(Xamarin.Forms.SearchHandler.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            _SearchHandler.SetValue(Xamarin.Forms.SearchHandler.HorizontalTextAlignmentProperty, new Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            _SearchHandler.SetValue(Xamarin.Forms.SearchHandler.VerticalTextAlignmentProperty, new Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            _SearchHandler.SetValue(Xamarin.Forms.SearchHandler.PlaceholderProperty, "جستجو در محصولات");
            _SearchHandler.SetValue(Xamarin.Forms.SearchHandler.ShowsResultsProperty, true);
            _SearchHandler.SetValue(Xamarin.Forms.SearchHandler.DisplayMemberNameProperty, "NameEn");
            this.SetValue(Xamarin.Forms.Shell.SearchHandlerProperty, _SearchHandler);

            _StackLayout_1.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 180D);
            _StackLayout_1.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, new Xamarin.Forms.Color(0.2705882489681244, 0.3529411852359772, 0.3921568691730499, 1D));

            carouselView.SetBinding(Xamarin.Forms.ItemsView.ItemsSourceProperty, "SlideShow.Slider");
            SlideTemplate slideTemplate = new SlideTemplate();
            slideTemplate.parentValues = new object[] {
                    _DataTemplate_1,
                    carouselView,
                    _StackLayout_1,
                    _StackLayout_10,
                    _ScrollView_1,
                    this};
            slideTemplate.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)_DataTemplate_1).LoadTemplate = slideTemplate.LoadDataTemplate;
            carouselView.SetValue(Xamarin.Forms.ItemsView.ItemTemplateProperty, _DataTemplate_1);
            _StackLayout_1.Children.Add(carouselView);

            _IndicatorView.SetValue(Xamarin.Forms.IndicatorView.ItemsSourceByProperty, carouselView);
            _IndicatorView.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0D, 0D, 0D, 10));
            _IndicatorView.SetValue(Xamarin.Forms.IndicatorView.MaximumVisibleProperty, 10);
            _IndicatorView.SetValue(Xamarin.Forms.IndicatorView.IndicatorColorProperty, Xamarin.Forms.Color.LightGray);
            _IndicatorView.SetValue(Xamarin.Forms.IndicatorView.SelectedIndicatorColorProperty, Xamarin.Forms.Color.Gold);
            _IndicatorView.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.CenterAndExpand);
            _StackLayout_1.Children.Add(_IndicatorView);
            _StackLayout_10.Children.Add(_StackLayout_1);

            _StackLayout_9.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 600D);
            theTabView.SetValue(Xam.Plugin.TabView.TabViewControl.HeaderBackgroundColorProperty, new Xamarin.Forms.Color(0.26274511218070984, 0D, 0.20000000298023224, 1D));
            theTabView.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            theTabView.SetValue(Xam.Plugin.TabView.TabViewControl.HeaderSelectionUnderlineColorProperty, new Xamarin.Forms.Color(0.800000011920929, 0.7921568751335144, 0.2235294133424759, 1D));
            theTabView.SetValue(Xamarin.Forms.VisualElement.FlowDirectionProperty, new Xamarin.Forms.FlowDirectionConverter().ConvertFromInvariantString("RightToLeft"));
            theTabView.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            theTabView.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);

            _TabItem_1.SetValue(Xam.Plugin.TabView.TabItem.HeaderTextProperty, "محصولات برجسته");
            _CollectionView_1.SetBinding(Xamarin.Forms.ItemsView.ItemsSourceProperty, "Step1");
            _CollectionView_1.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_1.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_1.SetValue(Xamarin.Forms.StructuredItemsView.ItemSizingStrategyProperty, Xamarin.Forms.ItemSizingStrategy.MeasureAllItems);
            _GridItemsLayout_1.SetValue(Xamarin.Forms.GridItemsLayout.SpanProperty, 2);
            _GridItemsLayout_1.SetValue(Xamarin.Forms.GridItemsLayout.VerticalItemSpacingProperty, 5D);
            _GridItemsLayout_1.SetValue(Xamarin.Forms.GridItemsLayout.HorizontalItemSpacingProperty, 5D);
            _CollectionView_1.SetValue(Xamarin.Forms.StructuredItemsView.ItemsLayoutProperty, _GridItemsLayout_1);
            FeaturedTemplate featuredTemplate = new FeaturedTemplate();
            featuredTemplate.parentValues = new object[] {
                    _DataTemplate_2,
                    _CollectionView_1,
                    _StackLayout_3,
                    _TabItem_1,
                    theTabView,
                    _StackLayout_9,
                    _StackLayout_10,
                    _ScrollView_1,
                    this};
            featuredTemplate.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)_DataTemplate_2).LoadTemplate = featuredTemplate.LoadDataTemplate;
            _CollectionView_1.SetValue(Xamarin.Forms.ItemsView.ItemTemplateProperty, _DataTemplate_2);
            _Label_1.SetValue(Xamarin.Forms.Label.TextProperty, "موردی یافت نشد");
            _Label_1.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            _CollectionView_1.SetValue(Xamarin.Forms.ItemsView.EmptyViewProperty, _Label_1);
            _CollectionView_1.SetValue(Xamarin.Forms.StructuredItemsView.HeaderProperty, _StackLayout_2);
            _StackLayout_3.Children.Add(_CollectionView_1);
            _TabItem_1.SetValue(Xam.Plugin.TabView.TabItem.ContentProperty, _StackLayout_3);
            ((System.Collections.ObjectModel.Collection<Xam.Plugin.TabView.TabItem>)(object)theTabView.GetValue(Xam.Plugin.TabView.TabViewControl.ItemSourceProperty)).Add(_TabItem_1);

            _TabItem_2.SetValue(Xam.Plugin.TabView.TabItem.HeaderTextProperty, "آخرین محصولات");
            _CollectionView_2.SetBinding(Xamarin.Forms.ItemsView.ItemsSourceProperty, "Step2");
            _CollectionView_2.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_2.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_2.SetValue(Xamarin.Forms.StructuredItemsView.ItemSizingStrategyProperty, Xamarin.Forms.ItemSizingStrategy.MeasureAllItems);
            _GridItemsLayout_2.SetValue(Xamarin.Forms.GridItemsLayout.SpanProperty, 2);
            _GridItemsLayout_2.SetValue(Xamarin.Forms.GridItemsLayout.VerticalItemSpacingProperty, 5D);
            _GridItemsLayout_2.SetValue(Xamarin.Forms.GridItemsLayout.HorizontalItemSpacingProperty, 5D);
            _CollectionView_2.SetValue(Xamarin.Forms.StructuredItemsView.ItemsLayoutProperty, _GridItemsLayout_2);
            LatestTemplate latestTemplate = new LatestTemplate();
            latestTemplate.parentValues = new object[] {
                    _DataTemplate_3,
                    _CollectionView_2,
                    _StackLayout_5,
                    _TabItem_2,
                    theTabView,
                    _StackLayout_9,
                    _StackLayout_10,
                    _ScrollView_1,
                    this};
            latestTemplate.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)_DataTemplate_3).LoadTemplate = latestTemplate.LoadDataTemplate;
            _CollectionView_2.SetValue(Xamarin.Forms.ItemsView.ItemTemplateProperty, _DataTemplate_3);
            _Label_2.SetValue(Xamarin.Forms.Label.TextProperty, "موردی یافت نشد");
            _Label_2.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            _CollectionView_2.SetValue(Xamarin.Forms.ItemsView.EmptyViewProperty, _Label_2);
            _CollectionView_2.SetValue(Xamarin.Forms.StructuredItemsView.HeaderProperty, _StackLayout_4);
            _StackLayout_5.Children.Add(_CollectionView_2);
            _TabItem_2.SetValue(Xam.Plugin.TabView.TabItem.ContentProperty, _StackLayout_5);
            ((System.Collections.ObjectModel.Collection<Xam.Plugin.TabView.TabItem>)(object)theTabView.GetValue(Xam.Plugin.TabView.TabViewControl.ItemSourceProperty)).Add(_TabItem_2);

            _TabItem_3.SetValue(Xam.Plugin.TabView.TabItem.HeaderTextProperty, "پربازدید ترین");
            _CollectionView_3.SetBinding(Xamarin.Forms.ItemsView.ItemsSourceProperty, "Step3");
            _CollectionView_3.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_3.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_3.SetValue(Xamarin.Forms.StructuredItemsView.ItemSizingStrategyProperty, Xamarin.Forms.ItemSizingStrategy.MeasureAllItems);
            _GridItemsLayout_3.SetValue(Xamarin.Forms.GridItemsLayout.SpanProperty, 2);
            _GridItemsLayout_3.SetValue(Xamarin.Forms.GridItemsLayout.VerticalItemSpacingProperty, 5D);
            _GridItemsLayout_3.SetValue(Xamarin.Forms.GridItemsLayout.HorizontalItemSpacingProperty, 5D);
            _CollectionView_3.SetValue(Xamarin.Forms.StructuredItemsView.ItemsLayoutProperty, _GridItemsLayout_3);
            MostViewedTemplate mostViewedTemplate = new MostViewedTemplate();
            mostViewedTemplate.parentValues = new object[] {
                    _DataTemplate_4,
                    _CollectionView_3,
                    _TabItem_3,
                    theTabView,
                    _StackLayout_9,
                    _StackLayout_10,
                    _ScrollView_1,
                    this};
            mostViewedTemplate.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)_DataTemplate_4).LoadTemplate = mostViewedTemplate.LoadDataTemplate;
            _CollectionView_3.SetValue(Xamarin.Forms.ItemsView.ItemTemplateProperty, _DataTemplate_4);
            _Label_3.SetValue(Xamarin.Forms.Label.TextProperty, "موردی یافت نشد");
            _Label_3.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            _CollectionView_3.SetValue(Xamarin.Forms.ItemsView.EmptyViewProperty, _Label_3);
            _CollectionView_3.SetValue(Xamarin.Forms.StructuredItemsView.HeaderProperty, _StackLayout_6);
            _TabItem_3.SetValue(Xam.Plugin.TabView.TabItem.ContentProperty, _CollectionView_3);
            ((System.Collections.ObjectModel.Collection<Xam.Plugin.TabView.TabItem>)(object)theTabView.GetValue(Xam.Plugin.TabView.TabViewControl.ItemSourceProperty)).Add(_TabItem_3);

            _TabItem_4.SetValue(Xam.Plugin.TabView.TabItem.HeaderTextProperty, "پرامتیاز ترین");
            _CollectionView_4.SetBinding(Xamarin.Forms.ItemsView.ItemsSourceProperty, "Step4");
            _CollectionView_4.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_4.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_4.SetValue(Xamarin.Forms.StructuredItemsView.ItemSizingStrategyProperty, Xamarin.Forms.ItemSizingStrategy.MeasureAllItems);
            _GridItemsLayout_4.SetValue(Xamarin.Forms.GridItemsLayout.SpanProperty, 2);
            _GridItemsLayout_4.SetValue(Xamarin.Forms.GridItemsLayout.VerticalItemSpacingProperty, 5D);
            _GridItemsLayout_4.SetValue(Xamarin.Forms.GridItemsLayout.HorizontalItemSpacingProperty, 5D);
            _CollectionView_4.SetValue(Xamarin.Forms.StructuredItemsView.ItemsLayoutProperty, _GridItemsLayout_4);
            TopRatedTemplate topRatedTemplate = new TopRatedTemplate();
            topRatedTemplate.parentValues = new object[] {
                    _DataTemplate_5,
                    _CollectionView_4,
                    _TabItem_4,
                    theTabView,
                    _StackLayout_9,
                    _StackLayout_10,
                    _ScrollView_1,
                    this};
            topRatedTemplate.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)_DataTemplate_5).LoadTemplate = topRatedTemplate.LoadDataTemplate;
            _CollectionView_4.SetValue(Xamarin.Forms.ItemsView.ItemTemplateProperty, _DataTemplate_5);
            _Label_4.SetValue(Xamarin.Forms.Label.TextProperty, "موردی یافت نشد");
            _Label_4.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            _CollectionView_4.SetValue(Xamarin.Forms.ItemsView.EmptyViewProperty, _Label_4);
            _CollectionView_4.SetValue(Xamarin.Forms.StructuredItemsView.HeaderProperty, _StackLayout_7);
            _TabItem_4.SetValue(Xam.Plugin.TabView.TabItem.ContentProperty, _CollectionView_4);
            ((System.Collections.ObjectModel.Collection<Xam.Plugin.TabView.TabItem>)(object)theTabView.GetValue(Xam.Plugin.TabView.TabViewControl.ItemSourceProperty)).Add(_TabItem_4);

            _TabItem_5.SetValue(Xam.Plugin.TabView.TabItem.HeaderTextProperty, "محبوب ترین");
            _CollectionView_5.SetBinding(Xamarin.Forms.ItemsView.ItemsSourceProperty, "Step5");
            _CollectionView_5.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_5.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
            _CollectionView_5.SetValue(Xamarin.Forms.StructuredItemsView.ItemSizingStrategyProperty, Xamarin.Forms.ItemSizingStrategy.MeasureAllItems);
            _GridItemsLayout_5.SetValue(Xamarin.Forms.GridItemsLayout.SpanProperty, 2);
            _GridItemsLayout_5.SetValue(Xamarin.Forms.GridItemsLayout.VerticalItemSpacingProperty, 5D);
            _GridItemsLayout_5.SetValue(Xamarin.Forms.GridItemsLayout.HorizontalItemSpacingProperty, 5D);
            _CollectionView_5.SetValue(Xamarin.Forms.StructuredItemsView.ItemsLayoutProperty, _GridItemsLayout_5);
            FavoriteTemplate favoriteTemplate = new FavoriteTemplate();
            favoriteTemplate.parentValues = new object[] {
                    _DataTemplate_6,
                    _CollectionView_5,
                    _TabItem_5,
                    theTabView,
                    _StackLayout_9,
                    _StackLayout_10,
                    _ScrollView_1,
                    this};
            favoriteTemplate.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)_DataTemplate_6).LoadTemplate = favoriteTemplate.LoadDataTemplate;
            _CollectionView_5.SetValue(Xamarin.Forms.ItemsView.ItemTemplateProperty, _DataTemplate_6);
            _Label_5.SetValue(Xamarin.Forms.Label.TextProperty, "موردی یافت نشد");
            _Label_5.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            _CollectionView_5.SetValue(Xamarin.Forms.ItemsView.EmptyViewProperty, _Label_5);
            _CollectionView_5.SetValue(Xamarin.Forms.StructuredItemsView.HeaderProperty, _StackLayout_8);
            _TabItem_5.SetValue(Xam.Plugin.TabView.TabItem.ContentProperty, _CollectionView_5);
            ((System.Collections.ObjectModel.Collection<Xam.Plugin.TabView.TabItem>)(object)theTabView.GetValue(Xam.Plugin.TabView.TabViewControl.ItemSourceProperty)).Add(_TabItem_5);

            _StackLayout_9.Children.Add(theTabView);
            _StackLayout_10.Children.Add(_StackLayout_9);
            _ScrollView_1.Content = _StackLayout_10;
            this.SetValue(Xamarin.Forms.ContentPage.ContentProperty, _ScrollView_1);
        }
    }
}

#pragma warning restore 1591
