/*
 * Sets up localization and the navigation root at startup, then forwards the app's sleep and
 * resume events as "OnSleep" and "OnResume" MessagingCenter messages, which the barcode scanner
 * page uses to stop and restart its autofocus loop.
 */
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ManufacturerData
{
	public class App : Xamarin.Forms.Application
	{
        public App ()
		{
            // The culture and the translate extension's resource settings are assigned before the
            // main page is built, so strings looked up while it is built use them.
            ManufacturerData.Resources.AppResx.Culture = Xamarin.Forms.DependencyService.Get<Localization.ILocalize>().GetCurrentCultureInfo();
            Localization.TranslateExtension.ResourceId = "ManufacturerData.Resources.AppResx";
            Localization.TranslateExtension.ResourceAssembly = this.GetType().GetTypeInfo().Assembly;

			MainPage = new NavigationPage(new Views.MainPage());
		}
		
		protected override void OnStart ()
		{
		}

        protected override void OnSleep()
        {
            MessagingCenter.Send<ManufacturerData.App>(this, "OnSleep");
        }

        protected override void OnResume()
        {
            MessagingCenter.Send<ManufacturerData.App>(this, "OnResume");
        }
    }
}
