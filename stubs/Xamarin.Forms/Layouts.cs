// Stand-in for Xamarin.Forms' layouts: stack, grid, absolute, scroll and content views, frames and BindableLayout.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
        public bool IsClippedToBounds { get; set; }
    }

    [ContentProperty(nameof(Children))]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = CreateChildren(); }

        public IList<T> Children { get; }

        internal virtual IList<T> CreateChildren() => new ElementCollection<T>(this);

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(Children);
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }

    public sealed class ColumnDefinition
    {
        public GridLength Width { get; set; } = GridLength.Star;
    }

    public sealed class RowDefinition
    {
        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);

        /// <summary>
        /// Only the Add(view, left, top) overload is here; the IGridList of Xamarin.Forms also
        /// offers Add with right and bottom bounds, AddHorizontal and AddVertical.
        /// </summary>
        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
        }

        sealed class GridList : ElementCollection<View>, IGridList<View>
        {
            public GridList(Grid owner) : base(owner) { }

            public void Add(View view, int left, int top)
            {
                SetColumn(view, left);
                SetRow(view, top);
                Add(view);
            }
        }

        internal override IList<View> CreateChildren() => new GridList(this);

        public new IGridList<View> Children => (IGridList<View>)base.Children;
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;

        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
    }

    public enum AbsoluteLayoutFlags { None = 0, PositionProportional = 3, All = 15 }

    public class AbsoluteLayout : Layout<View>
    {
        public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout));
        public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout));

        public static double AutoSize => -1;

        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);
    }

    [ContentProperty(nameof(Content))]
    public class ContentView : Layout
    {
        View content;

        public View Content
        {
            get => content;
            set => content = Adopt(value);
        }

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Append(Content).Where(c => c != null);
    }

    public class ScrollView : ContentView { }

    public class Frame : ContentView
    {
        public static readonly BindableProperty OutlineColorProperty = BindableProperty.Create("OutlineColor", typeof(Color), typeof(Frame));

        public Color BorderColor { get => (Color)GetValue(OutlineColorProperty); set => SetValue(OutlineColorProperty, value); }
        public float CornerRadius { get; set; } = -1;
        public bool HasShadow { get; set; } = true;
    }

    // Fills a layout with one view, made from ItemTemplate, for each item of ItemsSource.
    public static class BindableLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(BindableLayout),
            propertyChanged: (b, o, n) => Watch((Layout<View>)b, o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(BindableLayout),
            propertyChanged: (b, o, n) => Fill((Layout<View>)b));

        static readonly ConditionalWeakTable<Layout<View>, NotifyCollectionChangedEventHandler> handlers = new ConditionalWeakTable<Layout<View>, NotifyCollectionChangedEventHandler>();

        static void Watch(Layout<View> layout, INotifyCollectionChanged old, INotifyCollectionChanged now)
        {
            if (old != null && handlers.TryGetValue(layout, out var handler))
                old.CollectionChanged -= handler;
            if (now != null)
            {
                NotifyCollectionChangedEventHandler refill = (s, e) => Fill(layout);
                handlers.AddOrUpdate(layout, refill);
                now.CollectionChanged += refill;
            }
            Fill(layout);
        }

        /// <summary>
        /// Clears every child and rebuilds the whole list whenever ItemsSource, ItemTemplate or the
        /// watched collection changes, so existing item views are thrown away. Xamarin.Forms'
        /// BindableLayout instead inserts, removes or moves only the views of the items that
        /// changed.
        /// </summary>
        static void Fill(Layout<View> layout)
        {
            layout.Children.Clear();
            var items = (IEnumerable)layout.GetValue(ItemsSourceProperty);
            if (items == null)
                return;
            var template = (DataTemplate)layout.GetValue(ItemTemplateProperty);
            foreach (var item in items)
            {
                var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                view.BindingContext = item;
                layout.Children.Add(view);
            }
        }
    }
}
