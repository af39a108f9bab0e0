/*
 * Android entry activity: initializes Xamarin.Forms and its maps support with the saved state,
 * then loads the shared App.
 */
using Android.App;
using Android.OS;

namespace ManufacturerData.Droid
{
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            Xamarin.FormsMaps.Init(this, bundle);
            LoadApplication(new App());
        }
    }
}
