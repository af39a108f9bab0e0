// Stand-in for Xamarin.Forms' Android platform and Xamarin.Forms.Maps' setup.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle)
        {
            Context = activity;
            Device.OS = TargetPlatform.Android;
            Platform.Android.Platform.Exports = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()).ToList();
            Page.Appeared = Platform.Android.Platform.Render;
        }
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        // The geocoder's backend: the place list shipped beside this stand-in.
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            using var reader = new System.IO.StreamReader(typeof(FormsMaps).Assembly.GetManifestResourceStream("Xamarin.places.txt"));
            Forms.Maps.Geocoder.Places = reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(';')).ToList();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        global::Android.Views.View View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement>(TElement oldElement, TElement newElement) : EventArgs where TElement : Element
    {
        public TElement OldElement => oldElement;
        public TElement NewElement => newElement;
    }

    public class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View where TNativeView : global::Android.Views.View
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }
        public global::Android.Views.View View => Control;
        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }
        protected void SetNativeControl(TNativeView control) => Control = control;

        public void SetElement(VisualElement element)
        {
            TView old = Element;
            Element = (TView)element;
            OnElementChanged(new(old, Element));
        }
    }

    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new();
        internal static List<ExportRendererAttribute> Exports;   // registered by Forms.Init

        public static IVisualElementRenderer GetRenderer(VisualElement element) => renderers.TryGetValue(element, out var r) ? r : null;

        // Creates the exported renderer of each element of a page that appears, once.
        internal static void Render(Element element)
        {
            // Only the element's exact type is matched, and an element with no export gets no
            // renderer, whereas Xamarin.Forms also checks base types and falls back to its
            // built-in renderers.
            var export = Exports.FirstOrDefault(e => e.Handler == element.GetType());
            if (export != null && GetRenderer((VisualElement)element) == null)
            {
                var renderer = (IVisualElementRenderer)Activator.CreateInstance(export.Target);
                renderers.Add((VisualElement)element, renderer);
                renderer.SetElement((VisualElement)element);
            }
            foreach (Element child in element.LogicalChildren) Render(child);
        }
    }

    public class FormsApplicationActivity : global::Android.App.Activity
    {
        Application application;

        protected void LoadApplication(Application application)
        {
            Application.Current = this.application = application;
            application.SendStart();
            application.MainPage.SendAppearing();
        }

        protected override void OnPause() => application.SendSleep();
        protected override void OnResume() => application.SendResume();
    }
}
