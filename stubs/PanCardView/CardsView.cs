// Stand-in for PanCardView: card views that make one card from ItemTemplate for each item of ItemsSource,
// with the arrow and indicator controls the app adds to them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PanCardView
{
    public class CardsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CardsView),
            propertyChanged: (b, o, n) => ((CardsView)b).Items.Source = (IList)n);

        public CardsView()
        {
            Items = new ItemViews(this);
            Children = new List<View>();
        }

        internal ItemViews Items { get; }

        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => Items.Template; set => Items.Template = value; }
        public bool IsCyclical { get; set; }

        // The controls over the cards (arrows, indicators).
        public IList<View> Children { get; }

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(Items.Views);
    }

    public class CarouselView : CardsView { }

    public class CoverFlowView : CarouselView
    {
        public double PositionShiftValue { get; set; }
    }
}

namespace PanCardView.Controls
{
    public class ArrowControl : ContentView
    {
        public int ToFadeDuration { get; set; }
    }

    public class LeftArrowControl : ArrowControl { }

    public class RightArrowControl : ArrowControl { }

    public class IndicatorsControl : StackLayout
    {
        public int ToFadeDuration { get; set; }
        public Style SelectedIndicatorStyle { get; set; }
        public Style UnselectedIndicatorStyle { get; set; }
    }
}
