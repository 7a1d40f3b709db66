// Stand-in for Xamarin.Forms' bindable-object model: bindable properties, binding contexts that flow
// down the element tree, and bindings (Path, Mode, StringFormat) that follow INotifyPropertyChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }

    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

    public sealed class BindableProperty
    {
        public string PropertyName { get; }
        public Type ReturnType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal readonly BindingPropertyChangedDelegate Changed;

        BindableProperty(string name, Type returnType, object defaultValue, BindingMode mode, BindingPropertyChangedDelegate changed)
        {
            PropertyName = name;
            ReturnType = returnType;
            DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null);
            DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode;
            Changed = changed;
        }

        /// <summary>
        /// The declaringType argument is ignored and not kept, whereas Xamarin.Forms records it as
        /// the property's DeclaringType.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
            => new BindableProperty(propertyName, returnType, defaultValue, defaultBindingMode, propertyChanged);

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null)
            => Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged);
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object),
            typeof(BindableObject), propertyChanged: (b, o, n) => b.ContextChanged());

        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingExpression> bindings = new Dictionary<BindableProperty, BindingExpression>();
        object inheritedContext;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => GetValue(BindingContextProperty);
            set => SetValue(BindingContextProperty, value);
        }

        public object GetValue(BindableProperty property)
        {
            if (values.TryGetValue(property, out var value))
                return value;
            return property == BindingContextProperty ? inheritedContext : property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value) => SetValueCore(property, value, true);

        internal void SetValueCore(BindableProperty property, object value, bool fromUser)
        {
            var old = GetValue(property);
            // The value is stored as given, with no conversion to ReturnType and no check, whereas
            // Xamarin.Forms converts the value and does not store one it cannot convert.
            values[property] = value;
            if (fromUser && bindings.TryGetValue(property, out var binding))
                binding.TargetChanged(value);
            bool same = property == BindingContextProperty ? ReferenceEquals(old, value) : Equals(old, value);
            if (same)
                return;
            property.Changed?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (bindings.TryGetValue(targetProperty, out var old))
                old.Detach();
            // Only Binding is accepted here; any other BindingBase throws InvalidCastException,
            // whereas Xamarin.Forms also applies its other binding kinds.
            var expression = new BindingExpression(this, targetProperty, (Binding)binding);
            bindings[targetProperty] = expression;
            expression.Attach(targetProperty == BindingContextProperty ? inheritedContext : BindingContext);
        }

        internal void SetInheritedBindingContext(object context)
        {
            if (bindings.TryGetValue(BindingContextProperty, out var contextBinding))
            {
                inheritedContext = context;
                contextBinding.Attach(context);
                return;
            }
            if (values.ContainsKey(BindingContextProperty) || ReferenceEquals(inheritedContext, context))
                return;
            inheritedContext = context;
            ContextChanged();
        }

        void ContextChanged()
        {
            foreach (var pair in new List<KeyValuePair<BindableProperty, BindingExpression>>(bindings))
                if (pair.Key != BindingContextProperty)
                    pair.Value.Attach(BindingContext);
            OnBindingContextChanged();
        }

        protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path,
            BindingMode mode = BindingMode.Default, string stringFormat = null)
            => self.SetBinding(targetProperty, new Binding(path, mode, stringFormat: stringFormat));
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public Binding() { }

        /// <summary>
        /// The converter and converterParameter arguments are ignored, so no value converter ever
        /// runs. Xamarin.Forms stores them and applies the converter in both directions.
        /// </summary>
        public Binding(string path, BindingMode mode = BindingMode.Default, object converter = null, object converterParameter = null,
            string stringFormat = null)
        {
            Path = path;
            Mode = mode;
            StringFormat = stringFormat;
        }

        public string Path { get; set; } = ".";

        /// <summary>
        /// Paths split only on dots into property names. Indexer steps such as Items[0], which
        /// Xamarin.Forms supports, find no property, so the binding gives the default value.
        /// </summary>
        internal string[] Parts => string.IsNullOrWhiteSpace(Path) || Path.Trim() == "." ? new string[0] : Path.Trim().Split('.');

        // The value at the end of the path; false when a part of the path is missing.
        internal bool TryEvaluate(object source, Action<INotifyPropertyChanged, string> observe, out object value)
        {
            value = source;
            foreach (var part in Parts)
            {
                if (value == null)
                    return false;
                if (value is INotifyPropertyChanged notifier)
                    observe?.Invoke(notifier, part);
                var property = value.GetType().GetProperty(part);
                if (property == null)
                    return false;
                value = property.GetValue(value);
            }
            return true;
        }

        internal object Evaluate(object source) => TryEvaluate(source, null, out var value) ? value : null;
    }

    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        readonly Binding binding;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> observed = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object source;
        bool applying;

        public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        BindingMode Mode => binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;

        public void Attach(object newSource)
        {
            Detach();
            source = newSource;
            Update();
        }

        public void Detach()
        {
            foreach (var (notifier, handler) in observed)
                notifier.PropertyChanged -= handler;
            observed.Clear();
        }

        void Update()
        {
            Detach();
            if (Mode == BindingMode.OneWayToSource)
                return;
            object value;
            if (!binding.TryEvaluate(source, Observe, out value))
                value = property.DefaultValue;
            else if (binding.StringFormat != null && property.ReturnType == typeof(string))
                value = string.Format(CultureInfo.CurrentCulture, binding.StringFormat, value);
            if (!Converters.TryConvert(value, property.ReturnType, out var converted))
                return;
            applying = true;
            try { target.SetValueCore(property, converted, false); }
            finally { applying = false; }
        }

        void Observe(INotifyPropertyChanged notifier, string name)
        {
            if (Mode == BindingMode.OneTime)
                return;
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    Update();
            };
            notifier.PropertyChanged += handler;
            observed.Add((notifier, handler));
        }

        public void TargetChanged(object value)
        {
            if (applying || (Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource))
                return;
            var parts = binding.Parts;
            if (parts.Length == 0)
                return;
            var owner = new Binding(string.Join(".", parts, 0, parts.Length - 1)).Evaluate(source);
            var member = owner?.GetType().GetProperty(parts[parts.Length - 1]);
            if (member != null && member.CanWrite && Converters.TryConvert(value, member.PropertyType, out var converted))
                member.SetValue(owner, converted);
        }
    }
}
