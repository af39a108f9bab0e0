/*
 * Empty Xamarin.Forms content view that requests a fixed 80-unit height.
 */
using Xamarin.Forms;

namespace AdMobWrapper
{
    public class AdMobBanner : ContentView
    {
        public AdMobBanner()
        {
            // A request only; the parent layout may still assign another height.
            this.HeightRequest = 80;
        }
    }
}
