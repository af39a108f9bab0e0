/*
 * Finds a Wikipedia page for a subject and prefers a page in the reader's language.
 * FindWikipediaPage asks up to three language sites in turn: the desired one, the company's, then
 * English. Each request combines a prefix search with a language link into the desired language.
 * The first desired-language page found wins. Otherwise it returns the English page, then the
 * company-language page, or null.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ManufacturerData.Services.Wikipedia
{
    class WikipediaService
    {
        const string englishLocale = "en";
        // 環境変数WIKIPEDIA_URLでWikipediaのアドレスを変えられる({0}は言語)
        static string WikipediaURL => (Environment.GetEnvironmentVariable("WIKIPEDIA_URL") ?? "https://{0}.wikipedia.org") + "/w/api.php?action=query&prop=pageprops|info|langlinks&ppprop=displaytitle&inprop=url&llprop=url&lllang={1}&redirects=&generator=prefixsearch&gpssearch={2}&gpsnamespace=0&gpslimit=6&format=json";

        private Uri ComputeSearchURI(string wikipediaSiteLocale, string desiredResultLocale, string searchString)
        {
            // {0} picks the site language, {1} the wanted language link and {2} the escaped search
            // text; a null subject searches for the empty string.
            return new Uri(string.Format(WikipediaURL, wikipediaSiteLocale, desiredResultLocale, Uri.EscapeDataString(searchString ?? "")));
        }

        /// <summary>
        /// uri stays null when nothing was found or the request failed; isDesiredLanguage tells
        /// whether uri points at a page in the desired language.
        /// </summary>
        private class SearchResult
        {
            public string uri;
            public bool isDesiredLanguage;
        }

        private async Task<SearchResult> FindOneWikipediaPage(string wikipediaLocale, string desiredLocale, string subject)
        {
            SearchResult result = new SearchResult { uri = null, isDesiredLanguage = false };

            try
            {
                HttpClient httpClient = new HttpClient();
                string response = await httpClient.GetStringAsync(ComputeSearchURI(wikipediaLocale, desiredLocale, subject));
                JObject res = JObject.Parse(response);
                JObject query = (JObject)res.GetValue("query");

                if (null != query)
                {
                    // Only the first page in the response is examined, because both paths through
                    // the loop body end in break.
                    foreach (JProperty property in ((JObject)query.GetValue("pages")).Properties())
                    {

                        JObject sub = (JObject)property.Value;
                        JArray langlinks = (JArray)sub.GetValue("langlinks");

                        if ((null != langlinks) && (langlinks.Count > 0))
                        {
                            JObject link = (JObject)langlinks[0];

                            string lang = GetEmptyStringForNull((string)link["lang"]);
                            string url = GetEmptyStringForNull((string)link["url"]);

                            // A language link into the desired language beats the page itself. For
                            // example, searching the English site with desiredLocale "ja" returns
                            // the linked Japanese page's URL.
                            if ((lang == desiredLocale) && (url.Length > 0))
                            {
                                result.uri = url;
                                result.isDesiredLanguage = true;
                                break;
                            }
                        }

                        // Without a usable link, the page's own URL is kept. It counts as the
                        // desired language only when the site itself is in that language. A
                        // missing canonicalurl gives an empty, non-null uri.
                        result.uri = GetEmptyStringForNull((string)sub["canonicalurl"]);
                        result.isDesiredLanguage = (wikipediaLocale == desiredLocale);
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        public async Task<string> FindWikipediaPage(string subject, string desiredLocale, string companyLocale)
        {
            SearchResult result = await FindOneWikipediaPage(desiredLocale, desiredLocale, subject);

            if (result.isDesiredLanguage)
            {
                return result.uri;
            }

            // The company-language site is still asked for links into the desired language, so its
            // hit can yield a desired-language page.
            SearchResult companyWikipediaResult = await FindOneWikipediaPage(companyLocale, desiredLocale, subject);

            if (companyWikipediaResult.isDesiredLanguage)
            {
                return companyWikipediaResult.uri;
            }

            SearchResult englishWikipediaResult = await FindOneWikipediaPage(englishLocale, desiredLocale, subject);

            // At this point no site gave a desired-language page, so the English page is returned
            // if there is one (an empty English uri counts), then the company-language page.
            if (null != englishWikipediaResult.uri)
            {
                return englishWikipediaResult.uri;
            }
            else if (null != companyWikipediaResult.uri)
            {
                return companyWikipediaResult.uri;
            }

            return null;
        }


        private string GetEmptyStringForNull(string s)
        {
            return ((null != s) ? s : "");
        }
    }
}
