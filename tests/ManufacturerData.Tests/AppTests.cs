/*
 * Each test boots the app with LANG, POD_URL and WIKIPEDIA_URL set, then acts on named controls of
 * the current page. Tests check texts, visibility, opened URIs, the map pin and scanner behaviour.
 * Start must run before Find, Search and Tap, because they read the navigation field that Start
 * sets. Searches finish asynchronously, so the helpers poll until the loading overlay hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AdMobWrapper;
using Localization.Android;
using ManufacturerData.Droid;
using ManufacturerData.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;
using ZXing.OneD;

namespace ManufacturerData.Tests;

// Starts the app through MainActivity, as the Android stand-in does, and drives its page as a user would.
public class AppTests
{
    static readonly string Url = global::Services.ServicesStandIn.Start();
    MainActivity activity;
    NavigationPage navigation;

    Page Start(string lang = "en_US.UTF-8", string podUrl = null)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        // podUrl lets a test point product lookups at an address with no server, to provoke a
        // connectivity error.
        Environment.SetEnvironmentVariable("POD_URL", podUrl ?? Url);
        Environment.SetEnvironmentVariable("WIKIPEDIA_URL", Url + "/{0}");
        activity = new MainActivity();
        activity.PerformCreate(null);
        navigation = (NavigationPage)Application.Current.MainPage;
        return navigation.CurrentPage;
    }

    T Find<T>(string name) where T : Element => navigation.CurrentPage.FindByName<T>(name);

    /// <summary>
    /// Pre-order walk: each element comes before all of its logical descendants.
    /// </summary>
    static IEnumerable<Element> All(Element element) => element.LogicalChildren.SelectMany(All).Prepend(element);

    static void WaitFor(Func<bool> condition)
    {
        // Checks up to 100 times, 100 ms apart, which is about ten seconds. It then asserts once
        // more, so a timeout fails the test.
        for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
        Assert.True(condition());
    }

    string Search(string barcode)
    {
        Find<Entry>("BarcodeEntry").Text = barcode;
        Find<Button>("SearchButton").SendClicked();
        // The overlay hiding marks the end of the asynchronous search.
        WaitFor(() => !Find<ContentView>("Overlay").IsVisible);
        return Find<Label>("ResultLabel").Text;
    }

    Uri Tap(string image)
    {
        // Only URIs opened after this count are considered. SingleOrDefault gives null when the
        // tap opened nothing and throws when it opened more than one.
        int opened = Device.OpenedUris.Count;
        var view = Find<Image>(image);
        view.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(view);
        return Device.OpenedUris.Skip(opened).SingleOrDefault();
    }

    [Fact]
    public void StartShowsTranslatedPageInDeviceCulture()
    {
        // With a Japanese LANG, the culture becomes ja-JP (checked below), yet the test expects
        // English texts for these keys.
        Assert.Equal("Manufacturer Data", Start("ja_JP.UTF-8").Title);
        Assert.Equal("Barcode", Find<Entry>("BarcodeEntry").Placeholder);
        Assert.Equal(("Search", "Scan"), (Find<Button>("SearchButton").Text, Find<Button>("ScanButton").Text));
        Assert.Equal("ja-JP", AppResx.Culture.Name);
    }

    [Fact]
    public void BarcodeEntryKeepsDigitsOnly()
    {
        Start();
        // Letters and the hyphen are removed, so "49a01-2" becomes "49012".
        Find<Entry>("BarcodeEntry").Text = "49a01-2";
        Assert.Equal("49012", Find<Entry>("BarcodeEntry").Text);
    }

    [Fact]
    public void AdBannerIsRenderedWithAnAdRequest()
    {
        var banner = All(Start()).OfType<AdMobBanner>().Single();
        var ad = (Android.Gms.Ads.AdView)Platform.GetRenderer(banner).View;
        Assert.Same(Android.Gms.Ads.AdSize.SmartBanner, ad.AdSize);
        Assert.Equal("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", ad.AdUnitId);
        Assert.NotNull(ad.LoadedRequest);
    }

    [Theory]
    [InlineData("ja_JP.UTF-8", "ja-JP")]
    [InlineData("not a locale", "en-US")]
    public void LocalizeGivesDeviceCultureElseEnglish(string lang, string culture)
    {
        Environment.SetEnvironmentVariable("LANG", lang);
        Assert.Equal(culture, new Localize().GetCurrentCultureInfo().Name);
    }

    [Theory]
    [InlineData("4901301000019", "Attack laundry detergent\nManufacturer: Kao Corporation\n14-10 Nihonbashi Kayabacho 1-chome\nChuo-ku\n103-8210 Tokyo\nJP")]
    [InlineData("012345678905", "Corn flakes\nManufacturer: Acme Cereal Company\n1 Cereal Way")]
    [InlineData("4549999000012", "Manufacturer: Nagoya Seika\n2-1 Sakae\n460-0008 Nagoya\nJP")]
    public void SearchShowsProductManufacturerAndAddress(string barcode, string result)
    {
        Start();
        Find<Entry>("BarcodeEntry").Text = barcode;
        Find<Button>("SearchButton").SendClicked();
        // Checked right after the click, before the search completes: the loading text shows, the
        // overlay is visible and the indicator is running.
        Assert.Equal((AppResx.loading, true, true),
            (Find<Label>("ResultLabel").Text, Find<ContentView>("Overlay").IsVisible, Find<ActivityIndicator>("ActivityIndicator").IsRunning));
        WaitFor(() => !Find<ContentView>("Overlay").IsVisible);
        // StartsWith, because lines may follow the address. The third case has no product name, so
        // the text starts at the manufacturer line.
        Assert.StartsWith(result, Find<Label>("ResultLabel").Text);
    }

    [Fact]
    public void SearchShowsErrors()
    {
        Start();
        Assert.Equal(AppResx.error_code_len, Search("49012"));
        Assert.Equal(AppResx.error_http_noresult, Search("1234567890128"));
        Start(podUrl: "http://127.0.0.1:9");
        // error_http_connectivity is a format string, and ".+" stands in for its placeholder so
        // that any error detail matches.
        Assert.Matches("^" + string.Format(AppResx.error_http_connectivity, ".+"), Search("4901301000019"));
    }

    [Theory]
    [InlineData("en_US.UTF-8", "4901301000019", "https://en.wikipedia.org/wiki/Kao_Corporation")]
    [InlineData("ja_JP.UTF-8", "3265470000012", "https://ja.wikipedia.org/wiki/%E3%83%AB%E3%82%B7%E3%83%A5%E3%83%BC%E3%83%AB")]
    [InlineData("fr_FR.UTF-8", "4901301000019", "https://en.wikipedia.org/wiki/Kao_Corporation")]
    [InlineData("en_US.UTF-8", "012345678905", "https://en.wikipedia.org/wiki/Acme_Cereal_Company")]
    public void WikipediaImageOpensPageInUserCompanyOrEnglishLanguageElseRecordLink(string lang, string barcode, string page)
    {
        Start(lang);
        Search(barcode);
        Assert.Equal(page, Tap("WikipediaImage").AbsoluteUri);
    }

    [Fact]
    public void WWWImageOpensBrandLinkAndNoLinkOpensNothing()
    {
        Start();
        Search("4901301000019");
        Assert.Equal("https://www.kao.com/jp/", Tap("WWWImage").AbsoluteUri);
        Search("4549999000012");
        // A record without brand or Wikipedia links makes both images open nothing.
        Assert.Null(Tap("WWWImage"));
        Assert.Null(Tap("WikipediaImage"));
    }

    [Fact]
    public void MapImageShowsManufacturerPinWhenAddressIsKnown()
    {
        Page main = Start();
        // The null pass taps the map before any search, and the Nagoya record's tap must also stay
        // on the main page. Only the Kao search leads to the map page.
        foreach (string barcode in new[] { null, "4549999000012", "4901301000019" })
        {
            Assert.Same(main, navigation.CurrentPage);
            if (barcode != null) Search(barcode);
            Tap("MapImage");
        }
        var map = (Map)((ContentPage)navigation.CurrentPage).Content;
        Pin pin = map.Pins.Single();
        Assert.Equal(("Kao Corporation", new Position(35.6812, 139.7671)), (pin.Label, pin.Position));
        Assert.StartsWith("14-10 Nihonbashi Kayabacho 1-chome\nChuo-ku", pin.Address);
        // The visible region is centred on the pin.
        Assert.Equal(pin.Position, map.VisibleRegion.Center);
        navigation.PopAsync();
        Assert.Same(main, navigation.CurrentPage);
    }

    [Fact]
    public void ScannedBarcodeFillsEntryAndSearches()
    {
        Page main = Start();
        Find<Button>("ScanButton").SendClicked();
        var scanner = (ZXingScannerPage)navigation.CurrentPage;
        // An all-black frame decodes to nothing, so the scanner page stays open.
        scanner.TakeCameraFrame(new byte[300 * 100], 300, 100);
        Assert.Same(scanner, navigation.CurrentPage);
        var code = new EAN13Writer().encode("4901301000019", BarcodeFormat.EAN_13, 300, 100);
        // code[x, y] is read with x = i % 300 and y = i / 300, giving row-major pixels with bars
        // as 0 and spaces as 255. For example, i = 301 is x 1, y 1.
        scanner.TakeCameraFrame(Enumerable.Range(0, 300 * 100).Select(i => code[i % 300, i / 300] ? (byte)0 : (byte)255).ToArray(), 300, 100);
        Assert.Same(main, navigation.CurrentPage);
        Assert.Equal("4901301000019", Find<Entry>("BarcodeEntry").Text);
        WaitFor(() => !Find<ContentView>("Overlay").IsVisible);
        Assert.Contains("Kao Corporation", Find<Label>("ResultLabel").Text);
    }

    [Fact]
    public void AutofocusRunsEveryTwoSecondsWhileScannerShowsAndAppIsAwake()
    {
        Start();
        Find<Button>("ScanButton").SendClicked();
        var scanner = (ZXingScannerPage)navigation.CurrentPage;
        var requests = new List<int>();
        // Each step is followed by three seconds: nothing, pause, resume, then leaving the
        // scanner.
        foreach (Action step in new Action[] { () => { }, activity.PerformPause, activity.PerformResume, () => navigation.PopAsync() })
        {
            step();
            Thread.Sleep(3000);
            requests.Add(scanner.AutoFocusRequests);
        }
        // With a two-second period, the first three seconds give one request, pausing adds none,
        // resuming adds one, and leaving the page adds none.
        Assert.Equal([1, 1, 2, 2], requests);
    }
}
