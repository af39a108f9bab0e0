using Android.OS;
using System;
using System.Globalization;

namespace Localization.Android
{
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            var netLanguage = Java.Util.Locale.Default.ToString().Replace("_", "-");

            try
            {
                return new CultureInfo(netLanguage);
            }
            catch
            {
                return new CultureInfo("en-US");
            }
        }
    }
}
