// Stand-in for Xamarin.Forms' XAML loader: builds a page from its embedded XAML.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml;

public interface IMarkupExtension
{
    object ProvideValue(IServiceProvider serviceProvider);
}

public static class Extensions
{
    static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

    // Builds the view from the embedded XAML whose x:Class is callingType.
    public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
    {
        foreach (string name in callingType.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml")))
        {
            XElement xaml = XDocument.Load(callingType.Assembly.GetManifestResourceStream(name)).Root;
            if ((string)xaml.Attribute(X + "Class") == callingType.FullName) Fill(view, xaml, view);
        }
        return view;
    }

    static Type Resolve(XName name)
    {
        if (!name.NamespaceName.StartsWith("clr-namespace:")) return typeof(Element).Assembly.GetType("Xamarin.Forms." + name.LocalName);
        string[] parts = name.NamespaceName.Substring(14).Split(";assembly=");
        return Type.GetType(parts[0] + "." + name.LocalName + ", " + parts[1], true);
    }

    static object Create(object root, XElement xaml)
    {
        object element = Activator.CreateInstance(Resolve(xaml.Name));
        Fill(root, xaml, element);
        return element;
    }

    // Sets names, handlers, bindings, markup extensions, text and flags; what only lays out or paints is passed over.
    static void Fill(object root, XElement xaml, object target)
    {
        Type type = target.GetType();
        foreach (XAttribute attribute in xaml.Attributes().Where(a => !a.IsNamespaceDeclaration))
        {
            string value = attribute.Value;
            EventInfo handler = type.GetEvent(attribute.Name.LocalName);
            PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
            // Everything after the first space becomes the binding path, so options such as Mode
            // or Converter are not parsed as Xamarin.Forms would parse them.
            string[] words = value.Trim('{', '}').Split(' ', 2);
            if (attribute.Name == X + "Name")
            {
                ((Element)target).StyleId = value;
                root.GetType().GetField(value, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(root, target);
            }
            else if (attribute.Name.Namespace != XNamespace.None) { }
            else if (handler != null) handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, value));
            else if (value.StartsWith("{Binding ")) ((BindableObject)target).AddBinding(property, words[1]);
            else if (value.StartsWith("{"))
            {
                string[] prefixed = words[0].Split(':');
                Type extensionType = Resolve(xaml.GetNamespaceOfPrefix(prefixed[0]) + prefixed[1] + "Extension");
                var extension = (IMarkupExtension)Activator.CreateInstance(extensionType);
                extensionType.GetProperty(extensionType.GetCustomAttribute<ContentPropertyAttribute>().Name).SetValue(extension, words[1]);
                // The extension is given a null service provider, where the Xamarin.Forms loader
                // passes one.
                property.SetValue(target, extension.ProvideValue(null));
            }
            else if (property?.PropertyType == typeof(string) || property?.PropertyType == typeof(bool))
                property.SetValue(target, Convert.ChangeType(value, property.PropertyType));
        }
        foreach (XElement child in xaml.Elements())
        {
            if (child.Name.LocalName.Contains('.'))
            {
                var list = (IList)type.GetProperty(child.Name.LocalName.Split('.')[1]).GetValue(target);
                foreach (XElement item in child.Elements()) list.Add(Create(root, item));
            }
            else if (target is Layout layout) layout.Children.Add((View)Create(root, child));
            else type.GetProperty("Content").SetValue(target, Create(root, child));
        }
    }
}
