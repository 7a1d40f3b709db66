// Stand-in for Xamarin.Forms' value types, enums, Device and the type conversion its XAML and bindings use.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    /// <summary>
    /// This stub has no Color.Default. A Color property that is never set stays default(Color),
    /// with every component 0, which is transparent black. In Xamarin.Forms, such a property holds
    /// Color.Default, whose components are all −1 and which marks the color as unset.
    /// </summary>
    public struct Color
    {
        public Color(double r, double g, double b, double a) { R = r; G = g; B = b; A = a; }
        public Color(double r, double g, double b) : this(r, g, b, 1) { }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0);

        // #RGB, #ARGB, #RRGGBB or #AARRGGBB
        public static Color FromHex(string hex)
        {
            // Lengths other than 3, 4, 6 or 8 digits get no separate case here. For those lengths,
            // Xamarin.Forms' FromHex returns Color.Default.
            var digits = hex.Trim().TrimStart('#');
            if (digits.Length == 3 || digits.Length == 4)
                digits = string.Concat(digits.Select(c => new string(c, 2)));
            if (digits.Length == 6)
                digits = "FF" + digits;
            uint argb = uint.Parse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return new Color((argb >> 16 & 255) / 255.0, (argb >> 8 & 255) / 255.0, (argb & 255) / 255.0, (argb >> 24) / 255.0);
        }

        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color White = new Color(1, 1, 1);
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color Gray = FromHex("#808080");
        public static readonly Color Silver = FromHex("#C0C0C0");
        public static readonly Color Beige = FromHex("#F5F5DC");
        public static readonly Color Gold = FromHex("#FFD700");
        public static readonly Color Yellow = FromHex("#FFFF00");
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }

        public static implicit operator Thickness(double uniform) => new Thickness(uniform);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }

        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }

        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public enum FlowDirection { MatchParent, LeftToRight, RightToLeft }
    public enum FontAttributes { None, Bold, Italic }
    public enum TextAlignment { Start, Center, End }
    public enum TextType { Text, Html }
    public enum StackOrientation { Vertical, Horizontal }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewCachingStrategy { RetainElement, RecycleElement }
    public enum ToolbarItemOrder { Default, Primary, Secondary }
    public enum ItemsLayoutOrientation { Vertical, Horizontal }
    public enum NamedSize { Default, Micro, Small, Medium, Large }
    public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop }

    public class Keyboard
    {
        readonly string name;
        Keyboard(string name) { this.name = name; }

        public static Keyboard Default { get; } = new Keyboard(nameof(Default));
        public static Keyboard Text { get; } = new Keyboard(nameof(Text));
        public static Keyboard Chat { get; } = new Keyboard(nameof(Chat));

        public override string ToString() => name;
    }

    public interface IVisual { }

    public static class VisualMarker
    {
        sealed class Visual : IVisual { }

        public static IVisual Default { get; } = new Visual();
        public static IVisual Material { get; } = new Visual();
    }

    public class Easing
    {
        readonly Func<double, double> easingFunc;
        public Easing(Func<double, double> easingFunc) { this.easingFunc = easingFunc; }

        public double Ease(double v) => easingFunc(v);

        public static readonly Easing Linear = new Easing(x => x);
    }

    // What the platform (the console device here) does for the shared code.
    interface IPlatformServices
    {
        void BeginInvokeOnMainThread(Action action);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
    }

    public static class Device
    {
        internal static IPlatformServices PlatformServices;

        public static TargetIdiom Idiom { get; internal set; }

        public static void BeginInvokeOnMainThread(Action action)
        {
            // With no PlatformServices set, the action runs at once on the calling thread, before
            // this method returns. Xamarin.Forms' Device instead throws InvalidOperationException
            // when no platform services have been set up by Forms.Init.
            if (PlatformServices == null)
                action();
            else
                PlatformServices.BeginInvokeOnMainThread(action);
        }

        // The sizes Xamarin.Forms gives on Android.
        public static double GetNamedSize(NamedSize size, Type targetElementType)
            => size switch { NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, _ => 14 };
    }

    static class Converters
    {
        public static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            var underlying = Nullable.GetUnderlyingType(type);
            if (value == null)
                return !type.IsValueType || underlying != null;
            type = underlying ?? type;
            if (type.IsInstanceOfType(value))
                return true;
            try
            {
                if (type == typeof(string))
                    result = Convert.ToString(value, CultureInfo.CurrentCulture);
                else if (value is string text)
                    result = FromString(text, type);
                else if (value is IConvertible && (type.IsPrimitive || type == typeof(decimal) || type.IsEnum))
                    result = type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                else
                {
                    var implicitOperator = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                        .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                    if (implicitOperator == null)
                        return false;
                    result = implicitOperator.Invoke(null, new[] { value });
                }
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }

        // The type converters Xamarin.Forms applies to XAML attribute text.
        public static object FromString(string text, Type type)
        {
            var s = text.Trim();
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, s, true);
            if (type == typeof(bool))
                return bool.Parse(s);
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (type == typeof(double) && Enum.TryParse<NamedSize>(s, out var named))
                return Device.GetNamedSize(named, typeof(Label));
            if (type.IsPrimitive || type == typeof(decimal))
                return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            var owner = type == typeof(IVisual) ? typeof(VisualMarker) : type;
            var member = owner.GetField(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null)
                ?? owner.GetProperty(s, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
            if (member != null && type.IsInstanceOfType(member))
                return member;
            if (type == typeof(Color))
                return Color.FromHex(s);
            // Text becomes a UriImageSource only when it starts with "http" in any letter case,
            // and a FileImageSource otherwise. Xamarin.Forms' conversion treats any absolute URI
            // whose scheme is not file as a URI.
            if (typeof(ImageSource).IsAssignableFrom(type))
                return s.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? ImageSource.FromUri(new Uri(s)) : ImageSource.FromFile(s);
            if (type == typeof(GridLength))
            {
                if (s.Equals("auto", StringComparison.OrdinalIgnoreCase))
                    return GridLength.Auto;
                if (s.EndsWith("*"))
                    return new GridLength(s == "*" ? 1 : double.Parse(s.TrimEnd('*'), CultureInfo.InvariantCulture), GridUnitType.Star);
                return new GridLength(double.Parse(s, CultureInfo.InvariantCulture));
            }
            if (type == typeof(Thickness))
            {
                var n = s.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                switch (n.Length)
                {
                    case 1: return new Thickness(n[0]);
                    case 2: return new Thickness(n[0], n[1]);
                    case 4: return new Thickness(n[0], n[1], n[2], n[3]);
                }
            }
            throw new FormatException($"\"{text}\" is not a {type.Name}");
        }
    }
}
