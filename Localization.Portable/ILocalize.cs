/*
 * Lets platform code report the device culture used for translation lookups.
 */
using System.Globalization;

namespace Localization
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
