// Stand-in for Xamarin.Forms' element tree: elements with parents and name scopes, visual elements, views,
// gesture recognizers and focus.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public class Element : BindableObject
    {
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element));

        Element parent;
        internal Dictionary<string, object> NameScope;

        public string ClassId
        {
            get => (string)GetValue(ClassIdProperty);
            set => SetValue(ClassIdProperty, value);
        }

        public Element Parent
        {
            get => parent;
            set
            {
                parent = value;
                SetInheritedBindingContext(value?.BindingContext);
            }
        }

        internal virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        // Makes the child one of this element's own.
        internal T Adopt<T>(T child)
        {
            if (child is Element element)
                element.Parent = this;
            return child;
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in LogicalChildren.ToList())
                child.SetInheritedBindingContext(BindingContext);
            base.OnBindingContextChanged();
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name)
            => element.NameScope != null && element.NameScope.TryGetValue(name, out var found) ? (T)found : default;
    }

    // A collection whose items become children of its owner.
    class ElementCollection<T> : ObservableCollection<T>
    {
        readonly Element owner;
        public ElementCollection(Element owner) { this.owner = owner; }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is Element element)
                element.Parent = owner;
        }

        protected override void ClearItems()
        {
            foreach (var element in this.OfType<Element>())
                element.Parent = null;
            base.ClearItems();
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is Element element)
                element.Parent = null;
            base.RemoveItem(index);
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public class VisualElement : Element
    {
        /// <summary>
        /// Defaults to Color.Transparent here; in Xamarin.Forms the default is Color.Default.
        /// </summary>
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Transparent);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1.0);

        internal static VisualElement FocusedElement;
        ResourceDictionary resources;

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double WidthRequest { get; set; } = -1;
        public double HeightRequest { get; set; } = -1;
        public double MinimumHeightRequest { get; set; } = -1;
        public FlowDirection FlowDirection { get; set; }
        public IVisual Visual { get; set; } = VisualMarker.Default;
        public bool IsFocused { get; private set; }

        public ResourceDictionary Resources
        {
            get => resources ??= new ResourceDictionary();
            set => resources = value;
        }

        public event EventHandler<FocusEventArgs> Focused;

        /// <summary>
        /// Always succeeds at once and raises Focused itself, whereas in Xamarin.Forms the platform
        /// decides and Focus returns false when the element cannot take focus.
        /// </summary>
        public bool Focus()
        {
            if (IsFocused)
                return true;
            FocusedElement?.Unfocus();
            FocusedElement = this;
            IsFocused = true;
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        /// <summary>
        /// This is internal and raises no Unfocused event, unlike the public Unfocus of
        /// Xamarin.Forms, which raises Unfocused.
        /// </summary>
        internal void Unfocus()
        {
            IsFocused = false;
            if (FocusedElement == this)
                FocusedElement = null;
        }
    }

    public interface IGestureRecognizer { }

    public class GestureRecognizer : Element, IGestureRecognizer { }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public event EventHandler Tapped;

        internal void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
    }

    public class View : VisualElement
    {
        public View() { GestureRecognizers = new ElementCollection<IGestureRecognizer>(this); }

        public Thickness Margin { get; set; }
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public IList<IGestureRecognizer> GestureRecognizers { get; }

        internal override IEnumerable<Element> LogicalChildren => GestureRecognizers.OfType<Element>();
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Always returns false and cannot be cancelled. A second ScaleTo on the same view runs
        /// alongside the first, whereas Xamarin.Forms aborts the earlier animation, which then
        /// returns true.
        /// </summary>
        public static async Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            easing ??= Easing.Linear;
            double start = view.Scale;
            var clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < length)
            {
                view.Scale = start + (scale - start) * easing.Ease(clock.ElapsedMilliseconds / (double)length);
                await Task.Delay(16);
            }
            view.Scale = scale;
            return false;
        }
    }
}
