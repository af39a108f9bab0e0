// Stand-in for ZXing.Net.Mobile: the scanner page takes camera frames (grey pixels) from the device and,
// while it is scanning, decodes them with ZXing.Net under its options.
using System.Collections.Generic;
using System.Threading;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; }
        public bool? TryHarder { get; set; }
        public bool? AutoRotate { get; set; }
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage(MobileBarcodeScanningOptions options = null, View customOverlay = null) : ContentPage
    {
        int autoFocusRequests;
        public event ScanResultDelegate OnScanResult;
        public MobileBarcodeScanningOptions Options { get; } = options ?? new();
        public bool IsScanning { get; set; }
        public int AutoFocusRequests => autoFocusRequests;   // how often the camera was asked to focus
        public void AutoFocus() => Interlocked.Increment(ref autoFocusRequests);

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
        }

        // A camera frame: a byte of luminance a pixel, row by row.
        public void TakeCameraFrame(byte[] pixels, int width, int height)
        {
            if (!IsScanning) return;
            var reader = new BarcodeReaderGeneric { AutoRotate = Options.AutoRotate ?? false };
            reader.Options.PossibleFormats = Options.PossibleFormats;
            reader.Options.TryHarder = Options.TryHarder ?? false;
            Result result = reader.Decode(new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8));
            if (result != null) OnScanResult?.Invoke(result);
        }
    }
}
