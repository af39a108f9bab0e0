namespace ManufacturerData.Resources {
    using System.Reflection;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResx {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResx() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ManufacturerData.Resources.AppResx", typeof(AppResx).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer Data.
        /// </summary>
        internal static string apptitle {
            get {
                return ResourceManager.GetString("apptitle", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Barcode.
        /// </summary>
        internal static string barcode {
            get {
                return ResourceManager.GetString("barcode", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The barcode is invalid. Please scan an EAN or UPC barcode.
        /// </summary>
        internal static string error_code_len {
            get {
                return ResourceManager.GetString("error_code_len", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Error while searching product data: {0}.
        /// </summary>
        internal static string error_http_connectivity {
            get {
                return ResourceManager.GetString("error_http_connectivity", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Unable to find product data for the specified barcode..
        /// </summary>
        internal static string error_http_noresult {
            get {
                return ResourceManager.GetString("error_http_noresult", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to No internet connection available..
        /// </summary>
        internal static string error_no_net {
            get {
                return ResourceManager.GetString("error_no_net", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        internal static string loading {
            get {
                return ResourceManager.GetString("loading", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer.
        /// </summary>
        internal static string manufacturer {
            get {
                return ResourceManager.GetString("manufacturer", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer data.
        /// </summary>
        internal static string manufacturer_data {
            get {
                return ResourceManager.GetString("manufacturer_data", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        internal static string map {
            get {
                return ResourceManager.GetString("map", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        internal static string map_heading {
            get {
                return ResourceManager.GetString("map_heading", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Later.
        /// </summary>
        internal static string rate_later {
            get {
                return ResourceManager.GetString("rate_later", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to If you enjoy using Manufacturer Data, would you mind taking a moment to rate it? Thank you so much!.
        /// </summary>
        internal static string rate_message {
            get {
                return ResourceManager.GetString("rate_message", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to No thanks.
        /// </summary>
        internal static string rate_no {
            get {
                return ResourceManager.GetString("rate_no", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Rate it now.
        /// </summary>
        internal static string rate_ok {
            get {
                return ResourceManager.GetString("rate_ok", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Rate it.
        /// </summary>
        internal static string rate_title {
            get {
                return ResourceManager.GetString("rate_title", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Scan.
        /// </summary>
        internal static string scan {
            get {
                return ResourceManager.GetString("scan", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        internal static string search {
            get {
                return ResourceManager.GetString("search", resourceCulture);
            }
        }
    }
}
