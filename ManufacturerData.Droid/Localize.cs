/*
 * Reports the device culture to shared code through the Xamarin.Forms dependency service.
 */
using Android.OS;
using System;
using System.Globalization;

[assembly: Xamarin.Forms.Dependency(typeof(Localization.Android.Localize))]

namespace Localization.Android
{
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            // Java locales separate parts with underscores, so en_GB becomes en-GB for
            // CultureInfo.
            var netLanguage = Java.Util.Locale.Default.ToString().Replace("_", "-");

            try
            {
                return new CultureInfo(netLanguage);
            }
            catch
            {
                // Any locale string CultureInfo rejects falls back to US English.
                return new CultureInfo("en-US");
            }
        }
    }
}
