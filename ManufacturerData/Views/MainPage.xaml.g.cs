// The part of MainPage that Xamarin.Forms' XAML build step generates from MainPage.xaml.
using Xamarin.Forms.Xaml;

namespace ManufacturerData.Views
{
	public partial class MainPage : Xamarin.Forms.ContentPage
	{
		private Xamarin.Forms.Entry BarcodeEntry;
		private Xamarin.Forms.Button SearchButton;
		private Xamarin.Forms.Button ScanButton;
		private Xamarin.Forms.Label ResultLabel;
		private Xamarin.Forms.Image WWWImage;
		private Xamarin.Forms.Image WikipediaImage;
		private Xamarin.Forms.Image MapImage;
		private Xamarin.Forms.ContentView Overlay;
		private Xamarin.Forms.ActivityIndicator ActivityIndicator;

		private void InitializeComponent()
		{
			this.LoadFromXaml(typeof(MainPage));
		}
	}
}
