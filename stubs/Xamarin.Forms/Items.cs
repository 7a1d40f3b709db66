// Stand-in for Xamarin.Forms' templates and item views: DataTemplate, cells, ListView (with groups) and CollectionView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class DataTemplate
    {
        readonly Func<object> loadTemplate;

        public DataTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate; }
        public DataTemplate(Type type) : this(() => Activator.CreateInstance(type)) { }

        public object CreateContent() => loadTemplate();
    }

    // Makes one view from the template for each item of the source, again whenever the source changes.
    sealed class ItemViews
    {
        readonly Element owner;
        IEnumerable source;
        DataTemplate template;
        List<View> views;

        public ItemViews(Element owner) { this.owner = owner; }

        public IEnumerable Source
        {
            get => source;
            set
            {
                if (source is INotifyCollectionChanged old)
                    old.CollectionChanged -= Reset;
                source = value;
                if (source is INotifyCollectionChanged now)
                    now.CollectionChanged += Reset;
                views = null;
            }
        }

        public DataTemplate Template
        {
            get => template;
            set { template = value; views = null; }
        }

        public IReadOnlyList<View> Views => views ??= (source?.Cast<object>() ?? Enumerable.Empty<object>()).Select(Make).ToList();

        void Reset(object sender, NotifyCollectionChangedEventArgs e) => views = null;

        View Make(object item)
        {
            var view = Template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            view.Parent = owner;
            return view;
        }
    }

    public abstract class Cell : Element
    {
        public double Height { get; set; } = -1;
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get => view;
            set => view = Adopt(value);
        }

        internal override IEnumerable<Element> LogicalChildren => view == null ? base.LogicalChildren : new[] { view };
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).SourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null,
            BindingMode.OneWayToSource, (b, o, n) => ((ListView)b).SelectionChanged(n));

        internal sealed class Row
        {
            public Cell Cell;
            public object Group, Item;
            public bool IsGroupHeader;
        }

        DataTemplate itemTemplate, groupHeaderTemplate;
        bool isGroupingEnabled;
        object header;
        List<Row> rows;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public DataTemplate ItemTemplate { get => itemTemplate; set { itemTemplate = value; rows = null; } }
        public DataTemplate GroupHeaderTemplate { get => groupHeaderTemplate; set { groupHeaderTemplate = value; rows = null; } }
        public bool IsGroupingEnabled { get => isGroupingEnabled; set { isGroupingEnabled = value; rows = null; } }
        public BindingBase GroupDisplayBinding { get; set; }
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public Color SeparatorColor { get; set; }
        public ListViewCachingStrategy CachingStrategy { get; set; }
        public object Footer { get; set; }

        public object Header
        {
            get => header;
            set => header = Adopt(value);
        }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        internal IReadOnlyList<Row> Rows => rows ??= MakeRows();

        internal override IEnumerable<Element> LogicalChildren
            => base.LogicalChildren.Concat(new[] { header as Element }.Where(h => h != null)).Concat(rows?.Select(r => r.Cell) ?? Enumerable.Empty<Element>());

        void SourceChanged(INotifyCollectionChanged old, INotifyCollectionChanged now)
        {
            if (old != null)
                old.CollectionChanged -= Reset;
            if (now != null)
                now.CollectionChanged += Reset;
            rows = null;
        }

        void Reset(object sender, NotifyCollectionChangedEventArgs e) => rows = null;

        List<Row> MakeRows()
        {
            var made = new List<Row>();
            foreach (var entry in ItemsSource ?? Enumerable.Empty<object>())
            {
                if (!IsGroupingEnabled)
                {
                    made.Add(MakeRow(ItemTemplate, entry, null, false));
                    continue;
                }
                made.Add(MakeRow(GroupHeaderTemplate, entry, entry, true));
                foreach (var item in (IEnumerable)entry)
                    made.Add(MakeRow(ItemTemplate, item, entry, false));
            }
            return made;
        }

        Row MakeRow(DataTemplate template, object item, object group, bool isGroupHeader)
        {
            var text = isGroupHeader ? (GroupDisplayBinding as Binding)?.Evaluate(item) : item;
            var cell = template?.CreateContent() as Cell ?? new ViewCell { View = new Label { Text = text?.ToString() } };
            cell.BindingContext = item;
            cell.Parent = this;
            return new Row { Cell = cell, Group = group, Item = item, IsGroupHeader = isGroupHeader };
        }

        int IndexOf(object item) => Rows.Where(r => !r.IsGroupHeader).Select(r => r.Item).ToList().IndexOf(item);

        void SelectionChanged(object item) => ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, IndexOf(item)));

        internal void NotifyRowTapped(Row row)
        {
            SelectedItem = row.Item;
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(row.Group, row.Item, IndexOf(row.Item)));
        }
    }

    public interface IItemsLayout { }

    public class GridItemsLayout : IItemsLayout
    {
        public ItemsLayoutOrientation Orientation { get; set; }
        public int Span { get; set; } = 1;
        public double VerticalItemSpacing { get; set; }
        public double HorizontalItemSpacing { get; set; }
    }

    public class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView),
            propertyChanged: (b, o, n) => ((ItemsView)b).Items.Source = (IEnumerable)n);
        /// <summary>
        /// SendRemainingItemsThresholdReached runs this command with a null parameter, does not
        /// check CanExecute and raises no event. Xamarin.Forms raises
        /// RemainingItemsThresholdReached and runs the command only when CanExecute with
        /// RemainingItemsThresholdReachedCommandParameter is true.
        /// </summary>
        public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = BindableProperty.Create(nameof(RemainingItemsThresholdReachedCommand),
            typeof(ICommand), typeof(ItemsView));

        object emptyView;

        public ItemsView() { Items = new ItemViews(this); }

        internal ItemViews Items { get; }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => Items.Template; set => Items.Template = value; }
        public int RemainingItemsThreshold { get; set; } = -1;
        public ICommand RemainingItemsThresholdReachedCommand { get => (ICommand)GetValue(RemainingItemsThresholdReachedCommandProperty); set => SetValue(RemainingItemsThresholdReachedCommandProperty, value); }

        public object EmptyView
        {
            get => emptyView;
            set => emptyView = Adopt(value);
        }

        // The items scrolled into view leave no more than RemainingItemsThreshold items after them.
        internal void SendRemainingItemsThresholdReached() => RemainingItemsThresholdReachedCommand?.Execute(null);

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(new[] { emptyView as Element }.Where(e => e != null));
    }

    public class CollectionView : ItemsView
    {
        /// <summary>
        /// Null unless set, whereas in Xamarin.Forms a CollectionView starts with a vertical
        /// LinearItemsLayout.
        /// </summary>
        public IItemsLayout ItemsLayout { get; set; }
    }
}
