// Stand-in for Xamarin.Forms' pages and navigation: pages that appear and disappear as a phone shows them,
// tabbed pages, modal and Shell navigation stacks, alerts, the Application, resources and styles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates Xamarin.Forms pages and navigation. Each Page records whether it has appeared, and
    /// SendAppearing and SendDisappearing pass on to the page it currently shows, such as a tabbed
    /// page's current tab or the top page of a Shell's current section. PushAsync adds to the stack
    /// of the nearest enclosing ShellSection, and modal pushes add to the Application's ModalStack.
    /// Each push or pop makes the page underneath disappear and the new top appear, but only while
    /// that screen was being shown. Shell selection and GoToAsync change the shown page through one
    /// helper, which compares the page shown before and after the change.
    /// </summary>
    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PushModalAsync(Page page);
        Task<Page> PopModalAsync();
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
    }

    sealed class PageNavigation : INavigation
    {
        readonly Page page;
        public PageNavigation(Page page) { this.page = page; }

        ShellSection Section
        {
            get
            {
                for (Element e = page; e != null; e = e.Parent)
                    if (e is ShellSection section)
                        return section;
                return null;
            }
        }

        /// <summary>
        /// Pushing works here only for a page under a Shell section, so a page inside a
        /// NavigationPage also throws, unlike Xamarin.Forms, where a NavigationPage keeps its own
        /// stack and accepts the push.
        /// </summary>
        public Task PushAsync(Page pushed)
        {
            var section = Section ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            section.Push(pushed);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => Task.FromResult(Section?.Pop());

        public Task PushModalAsync(Page pushed)
        {
            Application.Current.PushModal(pushed);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => Task.FromResult(Application.Current.PopModal());

        // The pages pushed on the page's tab, the top one last; the modal pages over the app.
        public IReadOnlyList<Page> NavigationStack => Section?.Stack ?? new List<Page>();
        public IReadOnlyList<Page> ModalStack => Application.Current.ModalStack;
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));

        public Page()
        {
            ToolbarItems = new ElementCollection<ToolbarItem>(this);
            Navigation = new PageNavigation(this);
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public IList<ToolbarItem> ToolbarItems { get; }
        public INavigation Navigation { get; }

        internal bool HasAppeared { get; private set; }

        // The page shown inside this one, if any.
        internal virtual Page Current => null;

        internal override IEnumerable<Element> LogicalChildren => ToolbarItems;

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;

        public bool SendBackButtonPressed() => OnBackButtonPressed();

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
            => (Device.PlatformServices ?? throw new InvalidOperationException("Forms.Init has not been called")).DisplayAlert(title, message, accept, cancel);

        internal void SendAppearing()
        {
            if (HasAppeared)
                return;
            HasAppeared = true;
            OnAppearing();
            Current?.SendAppearing();
        }

        internal void SendDisappearing()
        {
            if (!HasAppeared)
                return;
            HasAppeared = false;
            for (Element e = FocusedElement; e != null; e = e.Parent)
                if (e == this)
                    FocusedElement.Unfocus();
            Current?.SendDisappearing();
            OnDisappearing();
        }
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get => content;
            set => content = Adopt(value);
        }

        internal override IEnumerable<Element> LogicalChildren => content == null ? base.LogicalChildren : base.LogicalChildren.Append(content);
    }

    [ContentProperty(nameof(Children))]
    public class TabbedPage : Page
    {
        Page currentPage;

        public TabbedPage() { Children = new ElementCollection<Page>(this); }

        public IList<Page> Children { get; }

        public Page CurrentPage
        {
            get => currentPage ?? Children.FirstOrDefault();
            set
            {
                var old = CurrentPage;
                currentPage = value;
                if (HasAppeared && old != value)
                {
                    old?.SendDisappearing();
                    value?.SendAppearing();
                }
            }
        }

        internal override Page Current => CurrentPage;

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(Children);
    }

    public class NavigationPage : Page
    {
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);

        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
    }

    public class Application : Element
    {
        Page mainPage;
        ResourceDictionary resources;
        internal readonly List<Page> ModalStack = new List<Page>();

        public Application() { Current = this; }

        public static Application Current { get; set; }

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        public Page MainPage
        {
            get => mainPage;
            set { mainPage = value; value.Parent = this; }
        }

        // The page on the screen: the top modal page, else the main page.
        internal Page VisiblePage => ModalStack.LastOrDefault() ?? MainPage;

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }

        internal void SendStart() => OnStart();

        internal void PushModal(Page page)
        {
            var under = VisiblePage;
            bool shown = under?.HasAppeared == true;
            ModalStack.Add(page);
            page.Parent = this;
            under?.SendDisappearing();
            if (shown)
                page.SendAppearing();
        }

        internal Page PopModal()
        {
            var top = ModalStack.LastOrDefault();
            if (top == null)
                return null;
            bool shown = top.HasAppeared;
            ModalStack.Remove(top);
            top.SendDisappearing();
            if (shown)
                VisiblePage.SendAppearing();
            return top;
        }
    }

    public class BaseShellItem : Element
    {
        public string Title { get; set; }
        public ImageSource Icon { get; set; }
        public string Route { get; set; }
        public int TabIndex { get; set; }
    }

    [ContentProperty(nameof(Items))]
    public class ShellItem : BaseShellItem
    {
        ShellSection currentItem;

        public ShellItem() { Items = new ElementCollection<ShellSection>(this); }

        public IList<ShellSection> Items { get; }

        public ShellSection CurrentItem
        {
            get => currentItem ?? Items.FirstOrDefault();
            set
            {
                if (Parent is Shell shell)
                    shell.Select(this, value);
                else
                    currentItem = value;
            }
        }

        internal void Select(ShellSection section) => currentItem = section;

        internal override IEnumerable<Element> LogicalChildren => Items;
    }

    public class TabBar : ShellItem { }

    [ContentProperty(nameof(Items))]
    public class ShellSection : BaseShellItem
    {
        ShellContent currentItem;
        internal readonly List<Page> Stack = new List<Page>();

        public ShellSection() { Items = new ElementCollection<ShellContent>(this); }

        public IList<ShellContent> Items { get; }

        public ShellContent CurrentItem
        {
            get => currentItem ?? Items.FirstOrDefault();
            set => currentItem = value;
        }

        internal Page CurrentPage => Stack.LastOrDefault() ?? CurrentItem?.Page;

        bool IsShown => Parent?.Parent is Shell shell && shell.HasAppeared && shell.CurrentItem == Parent && ((ShellItem)Parent).CurrentItem == this;

        internal void Push(Page page)
        {
            bool shown = IsShown;
            var under = CurrentPage;
            Stack.Add(page);
            page.Parent = this;
            if (shown)
            {
                under?.SendDisappearing();
                page.SendAppearing();
            }
        }

        internal Page Pop()
        {
            if (Stack.Count == 0)
                return null;
            bool shown = IsShown;
            var top = Stack[Stack.Count - 1];
            Stack.RemoveAt(Stack.Count - 1);
            top.SendDisappearing();
            if (shown)
                CurrentPage.SendAppearing();
            return top;
        }

        internal override IEnumerable<Element> LogicalChildren => Items.Concat<Element>(Stack);
    }

    public class Tab : ShellSection { }

    public class ShellContent : BaseShellItem
    {
        Page page;

        public DataTemplate ContentTemplate { get; set; }
        public object Content { get; set; }

        internal Page Page
        {
            get
            {
                if (page == null)
                {
                    page = (Page)(Content ?? ContentTemplate.CreateContent());
                    page.Parent = this;
                }
                return page;
            }
        }

        internal override IEnumerable<Element> LogicalChildren => page == null ? base.LogicalChildren : new[] { page };
    }

    [ContentProperty(nameof(Items))]
    public class Shell : Page
    {
        static BindableProperty Attached(string name, Type type, object defaultValue = null)
            => BindableProperty.CreateAttached(name, type, typeof(Shell), defaultValue);

        public static readonly BindableProperty NavBarIsVisibleProperty = Attached("NavBarIsVisible", typeof(bool), true);
        public static readonly new BindableProperty BackgroundColorProperty = Attached("BackgroundColor", typeof(Color));
        public static readonly BindableProperty ForegroundColorProperty = Attached("ForegroundColor", typeof(Color));
        public static readonly BindableProperty TitleColorProperty = Attached("TitleColor", typeof(Color));
        public static readonly BindableProperty DisabledColorProperty = Attached("DisabledColor", typeof(Color));
        public static readonly BindableProperty UnselectedColorProperty = Attached("UnselectedColor", typeof(Color));
        public static readonly BindableProperty TabBarBackgroundColorProperty = Attached("TabBarBackgroundColor", typeof(Color));
        public static readonly BindableProperty TabBarForegroundColorProperty = Attached("TabBarForegroundColor", typeof(Color));
        public static readonly BindableProperty TabBarUnselectedColorProperty = Attached("TabBarUnselectedColor", typeof(Color));
        public static readonly BindableProperty TabBarTitleColorProperty = Attached("TabBarTitleColor", typeof(Color));

        ShellItem currentItem;

        public Shell() { Items = new ElementCollection<ShellItem>(this); }

        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);

        public IList<ShellItem> Items { get; }

        public ShellItem CurrentItem
        {
            get => currentItem ?? Items.FirstOrDefault();
            set => Select(value, value?.CurrentItem);
        }

        internal override Page Current => CurrentItem?.CurrentItem?.CurrentPage;

        internal override IEnumerable<Element> LogicalChildren => base.LogicalChildren.Concat(Items);

        // Changes what the Shell shows; the page it showed disappears and the new one appears.
        void Show(Action change)
        {
            var old = Current;
            change();
            var now = Current;
            if (HasAppeared && old != now)
            {
                old?.SendDisappearing();
                now?.SendAppearing();
            }
        }

        internal void Select(ShellItem item, ShellSection section, Action more = null) => Show(() =>
        {
            currentItem = item;
            item.Select(section);
            more?.Invoke();
        });

        // Absolute routes only: //item/section/content
        public Task GoToAsync(string state)
        {
            var parts = state.Trim('/').Split('/');
            var target = (from item in Items where item.Route == parts[0]
                          from section in item.Items where parts.Length < 2 || section.Route == parts[1]
                          from content in section.Items where parts.Length < 3 || content.Route == parts[2]
                          select (item, section, content)).FirstOrDefault();
            if (target.item == null)
                throw new ArgumentException("unable to figure out route for: " + state, nameof(state));
            Select(target.item, target.section, () =>
            {
                target.section.CurrentItem = target.content;
                target.section.Stack.Clear();
            });
            return Task.CompletedTask;
        }

        protected override bool OnBackButtonPressed() => CurrentItem?.CurrentItem?.Pop() != null;
    }

    /// <summary>
    /// This is a plain dictionary in this stub, without the MergedDictionaries of the Xamarin.Forms
    /// ResourceDictionary.
    /// </summary>
    public class ResourceDictionary : Dictionary<string, object> { }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }

        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void ApplyTo(BindableObject target)
        {
            BasedOn?.ApplyTo(target);
            foreach (var setter in Setters)
                target.SetValue(setter.Property, setter.Value);
        }
    }

    public class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public class OnIdiom<T>
    {
        public T Phone { get; set; }
        public T Tablet { get; set; }
        public T Desktop { get; set; }
        public T Default { get; set; }

        /// <summary>
        /// When the property for the running idiom was never set, this stub returns its default
        /// value, unlike Xamarin.Forms, which falls back to Default.
        /// </summary>
        public static implicit operator T(OnIdiom<T> onIdiom) => Device.Idiom switch
        {
            TargetIdiom.Phone => onIdiom.Phone,
            TargetIdiom.Tablet => onIdiom.Tablet,
            TargetIdiom.Desktop => onIdiom.Desktop,
            _ => onIdiom.Default,
        };
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    // Hands out the platform services the host registered.
    public static class DependencyService
    {
        static readonly Dictionary<Type, Type> implementations = new Dictionary<Type, Type>();
        static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (implementations)
            {
                implementations[typeof(T)] = typeof(TImpl);
                instances.Remove(typeof(T));
            }
        }

        /// <summary>
        /// Only types passed to Register are found here; Xamarin.Forms also finds implementations
        /// marked with the Dependency assembly attribute, which this stub never scans for.
        /// </summary>
        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (implementations)
            {
                if (!implementations.TryGetValue(typeof(T), out var type))
                    return null;
                if (fetchTarget == DependencyFetchTarget.NewInstance)
                    return (T)Activator.CreateInstance(type);
                if (!instances.TryGetValue(typeof(T), out var instance))
                    instances[typeof(T)] = instance = Activator.CreateInstance(type);
                return (T)instance;
            }
        }
    }

    public class SearchHandler : BindableObject
    {
        public static readonly BindableProperty QueryProperty = BindableProperty.Create(nameof(Query), typeof(string), typeof(SearchHandler),
            propertyChanged: (b, o, n) => ((SearchHandler)b).OnQueryChanged((string)o, (string)n));

        public string Query { get => (string)GetValue(QueryProperty); set => SetValue(QueryProperty, value); }
        public System.Collections.IEnumerable ItemsSource { get; set; }

        protected virtual void OnQueryChanged(string oldValue, string newValue) { }
        protected virtual void OnItemSelected(object item) { }
    }
}
