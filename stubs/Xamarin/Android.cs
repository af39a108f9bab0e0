// Stand-in for Xamarin.Android, Java.Util.Locale and Google Play Services Ads: what the Droid head uses. Nothing is drawn.
using System;

namespace Android.Runtime { public interface IJavaObject { } }
namespace Android.Content { public class Context : Android.Runtime.IJavaObject { } }
namespace Android.OS { public class Bundle { } }
namespace Android.Views { public class View(Android.Content.Context context) : Android.Runtime.IJavaObject { } }
// Named by the head's using directives only.
namespace Android.Widget { public class FrameLayout(Android.Content.Context context) : Android.Views.View(context) { } }

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnPause() { }
        protected virtual void OnResume() { }

        // What the Android system calls to start, pause and resume the activity.
        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
        public void PerformPause() => OnPause();
        public void PerformResume() => OnResume();
    }
}

namespace Java.Util
{
    public class Locale(string name)
    {
        // The device locale, from the environment's LANG ("ja_JP.UTF-8" is ja_JP; C and POSIX are en_US).
        public static Locale Default
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.', '@')[0];
                return new Locale(lang is "" or "C" or "POSIX" ? "en_US" : lang);
            }
        }

        public override string ToString() => name;
    }
}

namespace Android.Gms.Ads
{
    public class AdSize(string name)
    {
        public static readonly AdSize SmartBanner = new("SmartBanner");
        public override string ToString() => name;
    }

    public class AdRequest
    {
        public class Builder { public AdRequest Build() => new(); }
    }

    // Records what it was asked to load; no ad is fetched.
    public class AdView(Android.Content.Context context) : Android.Views.View(context)
    {
        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public AdRequest LoadedRequest { get; private set; }
        public void LoadAd(AdRequest request) => LoadedRequest = request;
    }
}
