/*
 * Supplies the Android native view for the shared AdMobBanner element. The assembly attribute
 * registers this renderer, and when an element is first attached, the renderer builds a
 * smart-banner AdView, starts loading an ad with a default request and hands the view over as its
 * Control.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AdMobWrapper;
using AdMobWrapper.Droid.Renderers;
using Android.Gms.Ads;

[assembly: ExportRenderer(typeof(AdMobBanner), typeof(AdMobRenderer))]
namespace AdMobWrapper.Droid.Renderers
{
    public class AdMobRenderer
    : ViewRenderer<AdMobBanner, AdView>
    {
        protected override void OnElementChanged(
            ElementChangedEventArgs<AdMobBanner> e)
        {
            base.OnElementChanged(e);

            // A view is created only when no previous element exists, so a switch from one element
            // to another builds nothing new.
            if (e.OldElement == null)
            {
                // Instantiate the native control and assign it to the Control property with 
                // the SetNativeControl method

                var adView = new AdView(Forms.Context)
                {
                    AdSize = AdSize.SmartBanner,
                    AdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX",
                };

                var requestbuilder = new AdRequest.Builder();

                adView.LoadAd(requestbuilder.Build());

                SetNativeControl(adView);
            }
        }
    }
}
