// Stand-in for the Android device: starts the services stand-in unless POD_URL is set, launches MainActivity,
// shows the current page as text and takes the user's touches as typed commands.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AdMobWrapper;
using ManufacturerData.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;

if (Environment.GetEnvironmentVariable("POD_URL") == null)
{
    string url = Services.ServicesStandIn.Start();
    Environment.SetEnvironmentVariable("POD_URL", url);
    Environment.SetEnvironmentVariable("WIKIPEDIA_URL", url + "/{0}");
}
var activity = new MainActivity();
// The stub calls OnCreate itself with a null bundle. On a device, Android makes this call and
// passes any saved state.
activity.PerformCreate(null);
var navigation = (NavigationPage)Application.Current.MainPage;
Console.WriteLine("commands: type NAME TEXT | tap NAME | back | sleep | resume | frame FILE.pgm | look | quit");
Console.Write(Settle());

string line;
while ((line = Console.ReadLine()) != null && line != "quit")
{
    string[] words = line.Split(' ', 3);
    Page page = navigation.CurrentPage;
    switch (words[0])
    {
        case "type": page.FindByName<Entry>(words[1]).Text = words.ElementAtOrDefault(2) ?? ""; break;
        case "tap" when page.FindByName<View>(words[1]) is Button button: button.SendClicked(); break;
        case "tap" when page.FindByName<View>(words[1]) is View view:
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
            break;
        case "back" when navigation.NavigationStack.Count == 1: return;   // Android leaves the app
        case "back": navigation.PopAsync(); break;
        case "sleep": activity.PerformPause(); break;
        case "resume": activity.PerformResume(); break;
        case "frame" when page is ZXingScannerPage scanner:
            // a binary PGM (P5) with 8-bit grey pixels, which end the file
            byte[] data = File.ReadAllBytes(words[1]);
            int[] size = Encoding.Latin1.GetString(data).Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries)[1..3].Select(int.Parse).ToArray();
            // Frames reach the scanner only when this command is typed. A real camera feeds
            // preview frames continuously while the page is scanning.
            scanner.TakeCameraFrame(data[^(size[0] * size[1])..], size[0], size[1]);
            break;
        case "look": break;
        default: Console.WriteLine("? " + line); continue;
    }
    Console.Write(Settle());
}

// The screen once it has stopped changing (a search runs on after the touch).
string Settle()
{
    string shown = Show(navigation.CurrentPage), before;
    do
    {
        before = shown;
        Thread.Sleep(200);
        shown = Show(navigation.CurrentPage);
    } while (shown != before);
    return shown;
}

static string Show(Page page)
{
    var text = new StringBuilder($"=== {page.Title} ===\n");
    if (page is ZXingScannerPage scanner) text.Append($"camera {(scanner.IsScanning ? "scanning" : "off")}, autofocus asked {scanner.AutoFocusRequests} times\n");
    Add(text, page);
    return text.ToString();
}

static void Add(StringBuilder text, Element element)
{
    if (element is VisualElement { IsVisible: false }) return;
    string name = element.StyleId;
    text.Append(element switch
    {
        Entry entry => $"{name}: [{entry.Text}] ({entry.Placeholder})\n",
        Button button => $"{name}: <{button.Text}>\n",
        Label label => $"{name}: {label.Text?.Replace("\n", "\n  ")}\n",
        ActivityIndicator indicator => $"{name}: {(indicator.IsRunning ? "running" : "stopped")}\n",
        AdMobBanner banner when Platform.GetRenderer(banner)?.View is Android.Gms.Ads.AdView ad
            => $"ad: {ad.AdSize} {ad.AdUnitId}{(ad.LoadedRequest != null ? ", loaded" : "")}\n",
        Map map => string.Concat(map.Pins.Select(p => $"pin: {p.Label}, {p.Address.Replace("\n", ", ")} at {p.Position.Latitude}, {p.Position.Longitude}\n")),
        View when name != null => name + "\n",
        _ => ""
    });
    foreach (Element child in element.LogicalChildren) Add(text, child);
}
