/*
 * XAML markup extension that treats Text as a resource key. It looks the key up in the ResourceId
 * resources of ResourceAssembly, using the culture from the ILocalize service registered with
 * DependencyService. A missing key yields the key itself, and a null Text yields an empty string.
 */
using System;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Localization
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// Both statics must be set before any XAML using this extension loads, since a
        /// ResourceManager is built from them on every lookup.
        /// </summary>
        public static string ResourceId { get; set; }
        public static Assembly ResourceAssembly { get; set; }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (null == Text)
            {
                return "";
            }

            ResourceManager resourceManager = new ResourceManager(ResourceId, ResourceAssembly);
            string translation = resourceManager.GetString(Text, DependencyService.Get<ILocalize>().GetCurrentCultureInfo());

            return ((null != translation) ? translation : Text);
        }
    }
}
