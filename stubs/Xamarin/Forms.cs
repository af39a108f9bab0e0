// Stand-in for Xamarin.Forms: the members that the app and MainPage.xaml use, rendering nothing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms;

public class BindableObject : INotifyPropertyChanged
{
    readonly List<(PropertyInfo property, string path)> bindings = new();
    object context;

    public event PropertyChangedEventHandler PropertyChanged;

    internal void AddBinding(PropertyInfo property, string path) => bindings.Add((property, path));

    // Sets the context of this element and its children and applies their bindings, both ways.
    public object BindingContext
    {
        get => context;
        // Unlike Xamarin.Forms, a null context throws once bindings exist, every binding writes
        // back to a writable source, setting the context again leaves the handlers on earlier
        // contexts, and each child is overwritten even if it had its own context.
        set
        {
            context = value;
            foreach (var (property, path) in bindings)
            {
                PropertyInfo source = value.GetType().GetProperty(path);
                void Pull() => property.SetValue(this, source.GetValue(value));
                Pull();
                if (value is INotifyPropertyChanged notifier) notifier.PropertyChanged += (s, e) => { if (e.PropertyName == path) Pull(); };
                PropertyChanged += (s, e) => { if (e.PropertyName == property.Name && source.CanWrite) source.SetValue(value, property.GetValue(this)); };
            }
            foreach (var child in (this as Element)?.LogicalChildren ?? []) child.BindingContext = value;
        }
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new(propertyName));
}

public class Element : BindableObject
{
    public string StyleId { get; set; }
    public virtual IEnumerable<Element> LogicalChildren => [];
}

public static class NameScopeExtensions
{
    /// <summary>
    /// Walks StyleId through the logical children, where Xamarin.Forms looks the name up in the
    /// page's XAML name scope.
    /// </summary>
    public static T FindByName<T>(this Element element, string name) where T : Element
        => element.StyleId == name ? element as T : element.LogicalChildren.Select(c => c.FindByName<T>(name)).FirstOrDefault(f => f != null);
}

public class VisualElement : Element
{
    public bool IsVisible { get; set; } = true;
    public double HeightRequest { get; set; }
}

public class View : VisualElement
{
    public IList<GestureRecognizer> GestureRecognizers { get; } = new List<GestureRecognizer>();
}

public class ContentView : View
{
    public View Content { get; set; }
    public override IEnumerable<Element> LogicalChildren => Content == null ? [] : [Content];
}

public class Layout : View
{
    public IList<View> Children { get; } = new List<View>();
    public override IEnumerable<Element> LogicalChildren => Children;
}

public class StackLayout : Layout { }
public class Grid : Layout { }
public class Image : View { }
public class Label : View { public string Text { get; set; } }
public class ActivityIndicator : View { public bool IsRunning { get; set; } }

public class Button : View
{
    public string Text { get; set; }
    public event EventHandler Clicked;
    public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
}

public class Entry : View
{
    string text;
    public string Placeholder { get; set; }
    public event EventHandler<TextChangedEventArgs> TextChanged;
    public event EventHandler<FocusEventArgs> Unfocused;

    public string Text
    {
        get => text;
        set
        {
            if (text == value) return;
            string old = text;
            text = value;
            OnPropertyChanged();
            TextChanged?.Invoke(this, new TextChangedEventArgs(old, value));
        }
    }
}

public class TextChangedEventArgs(string oldTextValue, string newTextValue) : EventArgs
{
    public string OldTextValue => oldTextValue;
    public string NewTextValue => newTextValue;
}

public class FocusEventArgs : EventArgs { }
public class GestureRecognizer : Element { }

public class TapGestureRecognizer : GestureRecognizer
{
    public event EventHandler Tapped;
    public void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
}

public interface INavigation
{
    IReadOnlyList<Page> NavigationStack { get; }
    Task PushAsync(Page page);
    Task<Page> PopAsync();
}

public class Page : VisualElement
{
    internal static Action<Page> Appeared;   // the platform renders each page that appears
    public string Title { get; set; }
    public INavigation Navigation { get; internal set; }
    protected virtual void OnAppearing() { }
    protected virtual void OnDisappearing() { }

    internal virtual void SendAppearing()
    {
        OnAppearing();
        Appeared?.Invoke(this);
    }

    internal virtual void SendDisappearing() => OnDisappearing();
}

public class ContentPage : Page
{
    public View Content { get; set; }
    public override IEnumerable<Element> LogicalChildren => Content == null ? [] : [Content];
}

public class NavigationPage : Page, INavigation
{
    readonly List<Page> stack = new();

    public NavigationPage(Page root) => Add(root);
    public Page CurrentPage => stack[^1];
    public IReadOnlyList<Page> NavigationStack => stack;
    public override IEnumerable<Element> LogicalChildren => [CurrentPage];
    internal override void SendAppearing() => CurrentPage.SendAppearing();

    void Add(Page page)
    {
        page.Navigation = this;
        stack.Add(page);
    }

    public Task PushAsync(Page page)
    {
        CurrentPage.SendDisappearing();
        Add(page);
        page.SendAppearing();
        return Task.CompletedTask;
    }

    public Task<Page> PopAsync()
    {
        Page page = CurrentPage;
        stack.Remove(page);
        page.SendDisappearing();
        CurrentPage.SendAppearing();
        return Task.FromResult(page);
    }
}

public class Application
{
    public static Application Current { get; internal set; }
    public Page MainPage { get; set; }
    protected virtual void OnStart() { }
    protected virtual void OnSleep() { }
    protected virtual void OnResume() { }
    internal void SendStart() => OnStart();
    internal void SendSleep() => OnSleep();
    internal void SendResume() => OnResume();
}

public enum TargetPlatform { Other, iOS, Android, WinPhone, Windows }

public static class Device
{
    public static readonly List<Uri> OpenedUris = new();   // the browser: what it was asked to open
    public static TargetPlatform OS { get; internal set; }
    /// <summary>
    /// Runs the action at once on the calling thread, where Xamarin.Forms queues it for the UI
    /// thread.
    /// </summary>
    public static void BeginInvokeOnMainThread(Action action) => action();

    public static void OpenUri(Uri uri)
    {
        OpenedUris.Add(uri);
        Console.WriteLine("open " + uri.AbsoluteUri);
    }
}

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public class DependencyAttribute(Type implementor) : Attribute { public Type Implementor => implementor; }

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
public class ExportRendererAttribute(Type handler, Type target) : Attribute
{
    public Type Handler => handler;
    public Type Target => target;
}

public class ContentPropertyAttribute(string name) : Attribute { public string Name => name; }

public static class DependencyService
{
    /// <summary>
    /// Creates a new instance on each call, where Xamarin.Forms by default hands back one shared
    /// instance for each implementation.
    /// </summary>
    public static T Get<T>() where T : class
        => AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes<DependencyAttribute>())
            .Where(d => typeof(T).IsAssignableFrom(d.Implementor)).Select(d => (T)Activator.CreateInstance(d.Implementor)).FirstOrDefault();
}

public static class MessagingCenter
{
    /// <summary>
    /// Subscribers are held by strong references here, where Xamarin.Forms keeps only weak
    /// references to them.
    /// </summary>
    static readonly List<(object subscriber, string message, Action<object> callback)> subscriptions = new();

    public static void Send<TSender>(TSender sender, string message) where TSender : class
    {
        foreach (var s in subscriptions.Where(s => s.message == typeof(TSender) + message).ToList()) s.callback(sender);
    }

    public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback) where TSender : class
        => subscriptions.Add((subscriber, typeof(TSender) + message, sender => callback((TSender)sender)));

    public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        => subscriptions.RemoveAll(s => s.subscriber == subscriber && s.message == typeof(TSender) + message);
}
