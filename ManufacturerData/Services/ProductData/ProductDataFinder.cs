/*
 * Looks up a product and its manufacturer by EAN or UPC barcode through a search API and packs the
 * outcome into a ProductData. Search first checks that a network is available and that the barcode
 * has a valid length. It then queries the GTIN dataset for the exact code. If that returns no
 * single record, it queries the company-prefix dataset instead. Failures inside the lookup are not
 * thrown; they leave a localized text in ErrorMessage.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Net.NetworkInformation;

namespace ManufacturerData.Services.ProductData
{
    /// <summary>
    /// ErrorMessage stays null only on success; the address, location and link fields are filled
    /// only when a manufacturer name was found.
    /// </summary>
    class ProductData
    {
        public string ErrorMessage { get; set; }

        public string ProductName { get; set; }
        public string Manufacturer { get; set; }

        public string Address { get; set; }
        public string City { get; set; }
        public string ZIP { get; set; }
        public string Country { get; set; }

        public string BrandLink { get; set; }
        public string BrandImage { get; set; }

        public string WikipediaLink { get; set; }
    }

    class ProductDataFinder
    {
        // 環境変数POD_URLで検索APIのアドレスを変えられる
        private static string PodURL => Environment.GetEnvironmentVariable("POD_URL") ?? "http://pod.opendatasoft.com";

        public async Task<ProductData> Search(string barcode)
        {
            ProductData productData = new ProductData();

            if (NetworkInterface.GetIsNetworkAvailable())
            {
                // Only 12-digit and 13-digit inputs are accepted; a null barcode or any other
                // length yields error_code_len.
                if ((null != barcode) && ((barcode.Length == 13) || (barcode.Length == 12)))
                {
                    if (barcode.Length == 12)
                    {
                        // A leading zero turns a 12-digit UPC code into its 13-digit form, e.g.
                        // 012345678905 becomes 0012345678905, so both kinds match the same gtin_cd
                        // values.
                        barcode = "0" + barcode;
                    }

                    try
                    {
                        HttpClient httpClient = new HttpClient();

                        string response = await httpClient.GetStringAsync(PodURL + @"/api/records/1.0/search/?dataset=pod_gtin&q=gtin_cd:" + barcode + "&rows=1");
                        JObject res = JObject.Parse(response);
                        JArray records = (JArray)res.GetValue("records");

                        // With no single exact product hit, the lookup falls back to the company
                        // prefix, whose length is not known in advance. The loop ORs together the
                        // barcode's first 3 through 12 digits, e.g. 4901234567894 gives gcp_cd:490
                        // OR gcp_cd:4901 OR ... OR gcp_cd:490123456789, which is ten terms.
                        if (records.Count != 1)
                        {
                            string q = "";

                            // 最初の3桁から12桁までをサーチ
                            for (int searchCodeLen = 3; searchCodeLen <= 12; searchCodeLen++)
                            {
                                if (searchCodeLen != 3)
                                {
                                    q += " OR ";
                                }

                                q += @"gcp_cd:" + barcode.Substring(0, searchCodeLen);
                            }

                            string response2 = await httpClient.GetStringAsync(PodURL + @"/api/records/1.0/search/?dataset=pod_gcp&q=" + q + "&rows=1");

                            res = JObject.Parse(response2);
                            records = (JArray)res.GetValue("records");
                        }

                        if (records.Count == 1)
                        {
                            // Missing fields read as null and are stored as empty strings, so
                            // callers can test Length without null checks.
                            JObject fields = (JObject)records[0]["fields"];

                            productData.ProductName = GetEmptyStringForNull((string)fields["gtin_nm"]);
                            productData.Manufacturer = GetEmptyStringForNull((string)fields["gln_nm"]);

                            // A record without a manufacturer name counts as no result.
                            if (productData.Manufacturer.Length != 0)
                            {
                                string addr2 = (string)fields["gln_addr_02"];
                                string addr3 = (string)fields["gln_addr_03"];
                                string addr4 = (string)fields["gln_addr_04"];

                                // Joins the non-null address lines with newlines and no leading
                                // separator, e.g. addr2 null, addr3 "1 Main St" and addr4 "Suite
                                // 2" give "1 Main St\nSuite 2".
                                productData.Address = ((null != addr2) ? addr2 : "");
                                productData.Address += ((null != addr3) ? ((productData.Address.Length > 0) ? "\n" : "") + addr3 : "");
                                productData.Address += ((null != addr4) ? ((productData.Address.Length > 0) ? "\n" : "") + addr4 : "");

                                productData.City = GetEmptyStringForNull((string)fields["gln_addr_city"]);
                                productData.ZIP = GetEmptyStringForNull((string)fields["gln_addr_postalcode"]);
                                productData.Country = GetEmptyStringForNull((string)fields["gln_country_iso_cd"]);

                                productData.BrandLink = GetEmptyStringForNull((string)fields["brand_link"]);
                                productData.BrandImage = GetEmptyStringForNull((string)fields["brand_img"]);

                                productData.WikipediaLink = GetEmptyStringForNull((string)fields["owner_wiki_en"]);
                            }
                            else
                            {
                                productData.ErrorMessage = Resources.AppResx.error_http_noresult;
                            }
                        }
                        else
                        {
                            productData.ErrorMessage = Resources.AppResx.error_http_noresult;
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception in the try lands here, including a network error, a
                        // response that is not JSON, or a missing records array. The exception's
                        // message is inserted into the connectivity text.
                        productData.ErrorMessage = String.Format(Resources.AppResx.error_http_connectivity, e.Message);
                    }
                }
                else
                {
                    productData.ErrorMessage = Resources.AppResx.error_code_len;
                }
            }
            else
            {
                productData.ErrorMessage = Resources.AppResx.error_no_net;
            }

            return productData;
        }

        private string GetEmptyStringForNull(string s)
        {
            return ((null != s) ? s : "");
        }
    }
}
