// Stand-in for Xamarin.Forms.Xaml: loads a view's .xaml (an embedded resource) at run time and builds its tree:
// elements by XML namespace, attributes, property elements, attached properties, content properties, x:Name, x:Key,
// markup extensions ({Binding}, {StaticResource}, {OnIdiom}, {DataTemplate type}), implicit styles and event handlers.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    /// <summary>
    /// XamlLoader.Load takes no account of this attribute, so a view marked Compile is still parsed
    /// from its .xaml text at run time. Xamarin.Forms' build step would compile such views into
    /// code instead.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath) { FilePath = filePath; }
        public string FilePath { get; }
    }

    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view, callingType);
            return view;
        }
    }

    sealed class XamlLoader
    {
        const string FormsNamespace = "http://xamarin.com/schemas/2014/forms";
        const string XamlNamespace = "http://schemas.microsoft.com/winfx/2009/xaml";

        static readonly ConcurrentDictionary<Assembly, Dictionary<string, (string Name, string Text)>> documents
            = new ConcurrentDictionary<Assembly, Dictionary<string, (string, string)>>();

        // The objects around the one being built, innermost first: where {StaticResource} and implicit styles are looked up.
        sealed class Scope
        {
            public object Value;
            public Scope Outer;
        }

        readonly object root;
        readonly string file;
        readonly Dictionary<string, object> names;

        XamlLoader(object root, string file, Dictionary<string, object> names)
        {
            this.root = root;
            this.file = file;
            this.names = names;
        }

        public static void Load(object view, Type type)
        {
            var found = documents.GetOrAdd(type.Assembly, Read);
            if (!found.TryGetValue(type.FullName, out var xaml))
                throw new InvalidOperationException($"No .xaml resource has x:Class=\"{type.FullName}\"");
            var names = new Dictionary<string, object>();
            if (view is Element element)
                element.NameScope = names;
            var node = XDocument.Parse(xaml.Text, LoadOptions.SetLineInfo).Root;
            new XamlLoader(view, xaml.Name, names).Fill(view, node, null, new HashSet<string>());
        }

        static Dictionary<string, (string, string)> Read(Assembly assembly)
        {
            var found = new Dictionary<string, (string, string)>();
            foreach (var name in assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
            {
                using var reader = new StreamReader(assembly.GetManifestResourceStream(name));
                var text = reader.ReadToEnd();
                // Each resource is matched to its class by the first x:Class attribute that a
                // regular expression finds in its text. Xamarin.Forms instead locates the resource
                // through the XamlResourceId attribute its build adds to the assembly.
                var match = Regex.Match(text, "x:Class=\"([^\"]+)\"");
                if (match.Success)
                    found[match.Groups[1].Value] = (name, text);
            }
            return found;
        }

        /// <summary>
        /// Every XAML error here is an InvalidOperationException with the resource name and line
        /// number in its message. Xamarin.Forms reports XAML errors as XamlParseException.
        /// </summary>
        Exception Error(XObject at, string message)
            => new InvalidOperationException($"{file}({((IXmlLineInfo)at).LineNumber}): {message}");

        object Create(XElement node, Scope outer)
        {
            var type = TypeOf(node.Name, node);
            if (type == typeof(DataTemplate))
            {
                var content = node.Elements().Single();
                return new DataTemplate(() => new XamlLoader(root, file, new Dictionary<string, object>()).Create(content, outer));
            }
            if (!node.HasElements && !string.IsNullOrWhiteSpace(node.Value))
                return Converters.FromString(node.Value, type);
            var consumed = new HashSet<string>();
            object created;
            if (type.GetConstructor(Type.EmptyTypes) != null)
                created = Activator.CreateInstance(type);
            else
            {
                // a constructor whose parameters are all given as attributes, like Style(Type targetType)
                var constructor = type.GetConstructors().First(c => c.GetParameters().All(p => node.Attributes().Any(a => a.Name.LocalName.Equals(p.Name, StringComparison.OrdinalIgnoreCase))));
                var arguments = constructor.GetParameters().Select(p =>
                {
                    var attribute = node.Attributes().First(a => a.Name.LocalName.Equals(p.Name, StringComparison.OrdinalIgnoreCase));
                    consumed.Add(attribute.Name.LocalName);
                    return p.ParameterType == typeof(Type) ? TypeNamed(attribute.Value, node) : Converters.FromString(attribute.Value, p.ParameterType);
                }).ToArray();
                created = constructor.Invoke(arguments);
            }
            if (created is BindableObject bindable && FindResource(type.FullName, outer) is Style implicitStyle)
                implicitStyle.ApplyTo(bindable);
            Fill(created, node, outer, consumed);
            return created;
        }

        void Fill(object target, XElement node, Scope outer, HashSet<string> consumed)
        {
            var scope = new Scope { Value = target, Outer = outer };
            foreach (var attribute in node.Attributes())
            {
                if (attribute.IsNamespaceDeclaration || consumed.Contains(attribute.Name.LocalName))
                    continue;
                if (attribute.Name.NamespaceName == XamlNamespace)
                {
                    if (attribute.Name.LocalName == "Name")
                        names[attribute.Value] = target;
                    continue;
                }
                if (attribute.Name.Namespace != XNamespace.None)
                    continue; // designer-only attributes (mc:, d:)
                var value = attribute.Value.StartsWith("{") && !attribute.Value.StartsWith("{}")
                    ? Extension(attribute.Value, node, scope) : attribute.Value;
                Assign(target, attribute.Name.LocalName, value, node, scope);
            }
            var content = new List<object>();
            foreach (var child in node.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                {
                    var values = child.Elements().Select(e => Create(e, scope)).ToList();
                    var ownerName = child.Name.LocalName.Substring(0, child.Name.LocalName.LastIndexOf('.'));
                    var owner = TypeOf(child.Name.Namespace + ownerName, child);
                    var member = child.Name.LocalName.Substring(ownerName.Length + 1);
                    if (owner.IsInstanceOfType(target))
                        SetMember(target, member, values, child);
                    else
                        ((BindableObject)target).SetValue(Bindable(owner, member, child), values.Single());
                }
                else if (target is ResourceDictionary dictionary)
                {
                    var value = Create(child, scope);
                    var key = (string)child.Attribute(XName.Get("Key", XamlNamespace)) ?? (value as Style)?.TargetType.FullName;
                    dictionary[key ?? throw Error(child, "a resource needs x:Key")] = value;
                }
                else
                    content.Add(Create(child, scope));
            }
            if (content.Count > 0)
            {
                var property = target.GetType().GetCustomAttribute<ContentPropertyAttribute>(true)
                    ?? throw Error(node, $"{target.GetType().Name} takes no content");
                SetMember(target, property.Name, content, node);
            }
        }

        // A property element or content: set the property, or add to the collection it holds.
        void SetMember(object target, string member, List<object> values, XElement at)
        {
            var property = Property(target.GetType(), member) ?? throw Error(at, $"{target.GetType().Name} has no {member}");
            if (values.Count == 1 && property.CanWrite && property.PropertyType.IsInstanceOfType(values[0]))
                property.SetValue(target, values[0]);
            else if (property.GetValue(target) is IList list)
                values.ForEach(v => list.Add(v));
            else
                throw Error(at, $"cannot set {member} of {target.GetType().Name}");
        }

        void Assign(object target, string name, object value, XElement at, Scope scope)
        {
            if (name.Contains('.'))
            {
                var owner = TypeNamed(name.Substring(0, name.LastIndexOf('.')), at);
                Set((BindableObject)target, Bindable(owner, name.Substring(name.LastIndexOf('.') + 1), at), value, at);
                return;
            }
            var handler = target.GetType().GetEvent(name);
            if (handler != null)
            {
                var method = root.GetType().GetMethod((string)value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw Error(at, $"{root.GetType().Name} has no method {value} for {name}");
                handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, method));
                return;
            }
            if (target is Setter setter && value is string text)
            {
                if (name == nameof(Setter.Property))
                    setter.Property = text.Contains('.')
                        ? Bindable(TypeNamed(text.Substring(0, text.LastIndexOf('.')), at), text.Substring(text.LastIndexOf('.') + 1), at)
                        : Bindable(((Style)scope.Outer.Value).TargetType, text, at);
                else
                    setter.Value = Converters.FromString(text, setter.Property.ReturnType);
                return;
            }
            var bindable = Bindable(target.GetType(), name, null);
            if (bindable != null && target is BindableObject bindableObject)
            {
                Set(bindableObject, bindable, value, at);
                return;
            }
            var property = Property(target.GetType(), name) ?? throw Error(at, $"{target.GetType().Name} has no {name}");
            property.SetValue(target, value is BindingBase && property.PropertyType.IsInstanceOfType(value) ? value : Convert(value, property.PropertyType, at));
        }

        void Set(BindableObject target, BindableProperty property, object value, XElement at)
        {
            if (value is Binding binding)
                target.SetBinding(property, binding);
            else
                target.SetValue(property, Convert(value, property.ReturnType, at));
        }

        object Convert(object value, Type type, XElement at)
        {
            try
            {
                if (value is string text)
                    return Converters.FromString(text, type);
                if (Converters.TryConvert(value, type, out var converted))
                    return converted;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                throw Error(at, e.Message);
            }
            throw Error(at, $"{value} is not a {type.Name}");
        }

        static PropertyInfo Property(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                    return property;
            }
            return null;
        }

        BindableProperty Bindable(Type owner, string name, XElement at)
        {
            for (var t = owner; t != null; t = t.BaseType)
                if (t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)?.GetValue(null) is BindableProperty property)
                    return property;
            return at == null ? null : throw Error(at, $"{owner.Name} has no bindable property {name}");
        }

        // {Binding ...}, {StaticResource key}, {OnIdiom Phone=..., Default=...}, {DataTemplate prefix:Type}
        object Extension(string text, XElement at, Scope scope)
        {
            var inner = text.Trim().TrimStart('{').TrimEnd('}').Trim();
            var kind = inner.Split(' ')[0];
            var positional = new List<string>();
            var named = new Dictionary<string, string>();
            foreach (Match part in Regex.Matches(inner.Substring(kind.Length), @"\s*(?:(\w+)\s*=\s*)?('[^']*'|[^,]*)\s*(,|$)"))
            {
                var value = part.Groups[2].Value.Trim();
                if (value.Length >= 2 && value[0] == '\'')
                    value = value.Substring(1, value.Length - 2);
                if (part.Groups[1].Success)
                    named[part.Groups[1].Value] = value;
                else if (value.Length > 0)
                    positional.Add(value);
            }
            string Argument(string name) => named.TryGetValue(name, out var v) ? v : positional.FirstOrDefault();
            // Only these four extensions are known. Any other extension, such as DynamicResource,
            // x:Static, x:Reference or OnPlatform, ends in the error below, although Xamarin.Forms
            // supports them.
            switch (kind)
            {
                case "Binding":
                    // Only Path, Mode and StringFormat are read. Other named arguments of
                    // Xamarin.Forms' Binding extension, such as Converter, ConverterParameter or
                    // Source, are ignored.
                    return new Binding(Argument("Path") ?? ".",
                        named.TryGetValue("Mode", out var mode) ? Enum.Parse<BindingMode>(mode) : BindingMode.Default,
                        stringFormat: named.TryGetValue("StringFormat", out var format) ? format : null);
                case "StaticResource":
                    return FindResource(Argument("Key"), scope) ?? throw Error(at, $"no resource {Argument("Key")}");
                case "OnIdiom":
                    return named.TryGetValue(Device.Idiom.ToString(), out var chosen) ? chosen : named["Default"];
                case "DataTemplate":
                    return new DataTemplate(TypeNamed(Argument("TypeName"), at));
            }
            throw Error(at, $"unknown markup extension {kind}");
        }

        static object FindResource(string key, Scope scope)
        {
            for (var s = scope; s != null; s = s.Outer)
            {
                var dictionary = s.Value as ResourceDictionary ?? (s.Value as VisualElement)?.Resources ?? (s.Value as Application)?.Resources;
                if (dictionary != null && dictionary.TryGetValue(key, out var found))
                    return found;
            }
            object application = null;
            Application.Current?.Resources.TryGetValue(key, out application);
            return application;
        }

        Type TypeNamed(string prefixedName, XElement at)
        {
            var colon = prefixedName.IndexOf(':');
            var ns = colon < 0 ? at.GetDefaultNamespace() : at.GetNamespaceOfPrefix(prefixedName.Substring(0, colon));
            return TypeOf(ns + prefixedName.Substring(colon + 1), at);
        }

        Type TypeOf(XName name, XElement at)
        {
            Type type = null;
            if (name.NamespaceName == FormsNamespace)
                type = typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName);
            else
            {
                var clr = Regex.Match(name.NamespaceName, "^clr-namespace:([^;]+)(?:;assembly=(.+))?$");
                if (clr.Success)
                {
                    var assembly = clr.Groups[2].Success ? Assembly.Load(clr.Groups[2].Value) : root.GetType().Assembly;
                    type = assembly.GetType(clr.Groups[1].Value + "." + name.LocalName);
                }
            }
            return type ?? throw Error(at, $"unknown type {name}");
        }
    }
}
