/*
 * View model for the search page. SearchManufacturer takes Barcode, fetches the product record and
 * builds a multi-line Result, then asks Wikipedia for a page and a geocoder for the manufacturer's
 * position, one after the other. Only Barcode, Result and IsLoading raise PropertyChanged. The
 * link, name, address and position properties raise nothing, so a view has to read them after the
 * search has finished.
 */
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ManufacturerData.Services.Geocoding;
using ManufacturerData.Services.ProductData;
using ManufacturerData.Services.Wikipedia;
using Xamarin.Forms.Maps;

namespace ManufacturerData.Models
{
    class MainPageModel : INotifyPropertyChanged
    {
        private string m_barcode;
        private string m_result;
        private bool m_isLoading;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Barcode
        {
            get { return m_barcode; }
            set { if (m_barcode != value) { m_barcode = value; OnPropertyChanged(); } }
        }

        public string Result
        {
            get { return m_result; }
            private set { m_result = value; OnPropertyChanged(); }
        }

        public bool IsLoading
        {
            get { return m_isLoading; }
            private set { m_isLoading = value; OnPropertyChanged(); }
        }

        public string BrandWebSiteURI { get; private set; } = "";
        public string WikipediaURI { get; private set; } = "";
        public string ManufacturerName { get; private set; }
        public string ManufacturerAddress { get; private set; }
        public Position? ManufacturerPosition { get; private set; }

        // 再表示されたページにロード中の状態をもう一度知らせる
        public void SetupLoadingDataWorkaround()
        {
            OnPropertyChanged(nameof(IsLoading));
        }

        public async Task SearchManufacturer()
        {
            // Cleared first so that a failed search leaves no link, name or position from the
            // previous product.
            BrandWebSiteURI = "";
            WikipediaURI = "";
            ManufacturerName = null;
            ManufacturerAddress = null;
            ManufacturerPosition = null;
            Result = Resources.AppResx.loading;
            IsLoading = true;

            ProductData productData = await new ProductDataFinder().Search(Barcode);

            // On an error, the later lookups are skipped: name, address and position stay null and
            // both links stay empty.
            if (null != productData.ErrorMessage)
            {
                Result = productData.ErrorMessage;
            }
            else
            {
                ManufacturerName = productData.Manufacturer;
                // Trim removes the space when ZIP or City is empty. For example, "2-1 Sakae",
                // "460-0008", "Nagoya" and "JP" give "2-1 Sakae\n460-0008 Nagoya\nJP".
                ManufacturerAddress = JoinLines(productData.Address, (productData.ZIP + " " + productData.City).Trim(), productData.Country);
                // An empty product name is dropped by JoinLines, so Result then starts at the
                // manufacturer line.
                Result = JoinLines(productData.ProductName, Resources.AppResx.manufacturer + ": " + ManufacturerName, ManufacturerAddress);
                BrandWebSiteURI = productData.BrandLink;

                // Passes the manufacturer name, the UI language and the main language of the
                // record's country. A null answer falls back to the record's own link.
                string wikipediaURI = await new WikipediaService().FindWikipediaPage(ManufacturerName,
                    Resources.AppResx.Culture.TwoLetterISOLanguageName, GetMainLanguage(productData.Country));
                WikipediaURI = ((null != wikipediaURI) ? wikipediaURI : productData.WikipediaLink);

                ManufacturerPosition = await new GeocodingService().GetPositionsForAddressAsync(ManufacturerAddress);
            }

            IsLoading = false;
        }

        private static string JoinLines(params string[] lines)
        {
            // Empty strings are left out, so no blank lines appear. Every argument must be
            // non-null, because Length is read on each.
            return string.Join("\n", lines.Where(line => line.Length > 0));
        }

        // 国の主な言語: その国の名前をその国の言葉で書くカルチャーの言語
        private static string GetMainLanguage(string country)
        {
            try
            {
                // RegionInfo throws ArgumentException for an unknown or empty country code, and
                // that case ends in "en".
                string countryName = new RegionInfo(country).NativeName;

                foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
                {
                    // The first specific culture for the region whose native name contains the
                    // region's native name wins. For example, "JP" matches ja-JP and gives "ja".
                    if (culture.Name.EndsWith("-" + country) && culture.NativeName.Contains(countryName))
                    {
                        return culture.TwoLetterISOLanguageName;
                    }
                }
            }
            catch (System.ArgumentException)
            {
            }

            return "en";
        }

        /// <summary>
        /// CallerMemberName fills in the name of the property whose setter calls this.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
