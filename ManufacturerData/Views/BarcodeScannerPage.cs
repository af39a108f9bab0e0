/*
 * Adds a periodic autofocus to the ZXing scanner page on Android and Windows Phone. The page
 * lifecycle, the app's sleep and resume messages and a background loop all share the
 * m_runAutofocus flag. Setting the flag true and then calling SetupAutofocusLogic starts the loop.
 * Clearing it ends the loop within about 100 ms.
 */
using System;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using System.Threading.Tasks;

namespace ManufacturerData.Views {
    class BarcodeScannerPage : ZXingScannerPage
    {
        private bool m_runAutofocus;

        public BarcodeScannerPage(ZXing.Mobile.MobileBarcodeScanningOptions options = null, View customOverlay = null)
            : base(options, customOverlay)
        {
            m_runAutofocus = false;
        }

        private void SetupAutofocusLogic()
        {
            if ((Device.OS == TargetPlatform.WinPhone) || (Device.OS == TargetPlatform.Android))
            {
                Task.Run(async () =>
                {
                    while (m_runAutofocus)
                    {
                        // The 2000 ms wait is split into 100 ms steps, so a cleared flag stops the
                        // loop quickly instead of after a full interval.
                        for (int slept = 0; m_runAutofocus && (slept < 2000); slept += 100)
                        {
                            await Task.Delay(100);
                        }

                        if (m_runAutofocus)
                        {
                            // AutoFocus must run on the main thread. The flag is checked again
                            // there because it may have been cleared while the call was queued,
                            // and any exception is ignored.
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    if (m_runAutofocus)
                                    {
                                        AutoFocus();
                                    }
                                }
                                catch
                                {
                                }
                            });
                        }
                    }
                });
            }
        }

        #region Override
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag must be set before SetupAutofocusLogic, because the loop exits at once when
            // it reads false.
            m_runAutofocus = true;
            SetupAutofocusLogic();

            Xamarin.Forms.MessagingCenter.Subscribe<ManufacturerData.App>(this, "OnSleep", (ManufacturerData.App sender) =>
            {
                m_runAutofocus = false;
            });

            Xamarin.Forms.MessagingCenter.Subscribe<ManufacturerData.App>(this, "OnResume", (ManufacturerData.App sender) =>
            {
                m_runAutofocus = true;
                SetupAutofocusLogic();
            });
        }

        protected override void OnDisappearing()
        {
            m_runAutofocus = false;

            // Unsubscribing keeps a resume message from restarting autofocus while the page is
            // hidden.
            Xamarin.Forms.MessagingCenter.Unsubscribe<ManufacturerData.App>(this, "OnSleep");
            Xamarin.Forms.MessagingCenter.Unsubscribe<ManufacturerData.App>(this, "OnResume");

            base.OnDisappearing();
        }
        #endregion
    }
}
