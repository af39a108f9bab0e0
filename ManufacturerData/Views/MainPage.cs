/*
 * Code-behind for the main page. It binds the view to a MainPageModel and routes taps, typing and
 * scan results to that model. A single scanner page limited to EAN-13 is pushed on demand. After a
 * scan, the page pops the scanner, copies the text into the model's Barcode and starts the
 * manufacturer search. Taps on the web, Wikipedia or map images open the model's links or a map
 * page.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ManufacturerData.Models;
using ZXing.Net.Mobile.Forms;
using ZXing.Mobile;
using ZXing.Common;
using ZXing;

namespace ManufacturerData.Views
{
	public partial class MainPage : ContentPage
	{
		MainPageModel m_model = new MainPageModel();
		BarcodeScannerPage m_scanPage;

		public MainPage ()
		{
			InitializeComponent();

			BindingContext = m_model;

			InitializeScanPage();
		}

		private void InitializeScanPage()
		{
			MobileBarcodeScanningOptions scanOptions = new MobileBarcodeScanningOptions
			{
				PossibleFormats = new List<BarcodeFormat>
				{
					 BarcodeFormat.EAN_13,
				},
				AutoRotate = true,
				TryHarder = true
			};
			// The scanner page is built once and reused for every scan, so the result handler is
			// attached only once.
			m_scanPage = new BarcodeScannerPage(scanOptions);
			m_scanPage.OnScanResult += OnScanResults;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			m_model.SetupLoadingDataWorkaround();
		}

		private void OnWWWImageTapped(object sender, EventArgs args)
		{
			try
			{
				// A null or malformed URI throws and the catch ignores it, so the tap does
				// nothing.
				if (m_model.BrandWebSiteURI.Length > 0)
				{
					Device.OpenUri(new Uri(m_model.BrandWebSiteURI));
				}
			}
			catch
			{
			}
		}

		private void OnWikipediaImageTapped(object sender, EventArgs args)
		{
			try
			{
				if (m_model.WikipediaURI.Length > 0)
				{
					Device.OpenUri(new Uri(m_model.WikipediaURI));
				}
			}
			catch
			{
			}
		}

		private async void OnMapImageTapped(object sender, EventArgs args)
		{
			var stack = Navigation.NavigationStack;

			if ((m_model.ManufacturerName != null) && (null != m_model.ManufacturerPosition))
			{
				// Checking the top of the navigation stack keeps a repeated tap from pushing a
				// second map page; the scan button uses the same check.
				if (typeof(Views.MapPage) != stack[stack.Count - 1].GetType())
				{
					Views.MapPage mapPage = new Views.MapPage();
					mapPage.SetLocationData(m_model.ManufacturerName, m_model.ManufacturerAddress, m_model.ManufacturerPosition.Value);
					await Navigation.PushAsync(mapPage);
				}
			}
		}

		private async void OnScanButtonClicked(object sender, EventArgs args)
		{
			var stack = Navigation.NavigationStack;

			if (stack[stack.Count - 1] != m_scanPage)
			{
				await Navigation.PushAsync(m_scanPage);
			}
		}

		private void OnScanResults(ZXing.Result result)
		{
			// Scanning is switched off at once, before the queued pop and search run.
			m_scanPage.IsScanning = false;

			// このコードは冗長。WindowsPhoneではOnScanResultはメインスレッドでコールされないため
			Device.BeginInvokeOnMainThread(async () =>
			{
				await Navigation.PopAsync();

				m_model.Barcode = result.Text;
				if (Device.OS == TargetPlatform.WinPhone)
				{
					// XamarinのWindowsはEntryのPlaceholderTextが効かない(barcodeが空でもなぜかずっと文字列が残る)ので入力欄を直接クリアする
					BarcodeEntry.Placeholder = null;
				}
				await m_model.SearchManufacturer();
			});
		}

		async void OnSearchButtonClicked(object sender, EventArgs args)
		{
			await m_model.SearchManufacturer();
		}

		private void OnBarcodeEntryTextChanged(object sender, TextChangedEventArgs e)
		{
			string s = e.NewTextValue;
			bool textChanged = false;

			if (null != s)
			{
				// The loop walks from the end so each Remove shifts only characters that were
				// already checked, e.g. "12a3-" becomes "123". Assigning the cleaned Text raises
				// this event again, and that second call finds nothing to strip.
				for (int i = s.Length - 1; 0 <= i; i--)
				{
					if (('0' > s[i]) || (s[i] > '9'))
					{
						s = s.Remove(i, 1);
						textChanged = true;
					}
				}
			}

			if (textChanged)
			{
				((Entry)sender).Text = s;
			}
		}

		private void OnBarcodeEntryUnfocused(object sender, FocusEventArgs e)
		{
			if (Device.OS == TargetPlatform.WinPhone)
			{
				// XamarinのEntryはPlaceholderTextによって全ての入力内容=空文字列の場合にプレースホルダに置き換えられるため
				// barcodeが空文字列になるとプレースホルダが表示されるようにしています。
				string s = m_model.Barcode;

				if ((null == s) || (0 == s.Length))
				{
					BarcodeEntry.Placeholder = ManufacturerData.Resources.AppResx.barcode;
				}
			}
		}
	}
}
