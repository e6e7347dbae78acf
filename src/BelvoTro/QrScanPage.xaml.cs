using BelvoTro.Classes.QrScan;
using Plugin.SimpleAudioPlayer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrScanPage : ContentPage
    {
        private GuestInfo guest;
        private WebView wv;
        private Boolean Exiting = false;

        /// <summary>
        /// The guest and web view are kept and handed on to QrGuestInfo after a scan.
        /// </summary>
        public QrScanPage(ref GuestInfo _guest, ref WebView web)
        {
            InitializeComponent();

            wv = web;
            guest = _guest;

            InitScanner();

            animateScanLine();
        }

        protected override bool OnBackButtonPressed()
        {
            // Stops scanning first so no result fires while the page is closing.
            bScanner.IsScanning = false;
            ClosePage();

            // Returning true stops the default back handling, so the page is popped only by
            // ClosePage.
            return true;
        }

        async void ClosePage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PopModalAsync();


            });
        }

        /// <summary>
        /// Loops until the page closes (a scan or the back key), moving the line between the top
        /// border and 2.5 units above the bottom border, one second each way.
        /// </summary>
        private async void animateScanLine()
        {
            while (!Exiting && bScanner.IsScanning)
            {
                await QrScanLine.TranslateTo(QrScanLine.X, QrBorderBottom.Y - 2.5, 1000);
                await QrScanLine.TranslateTo(QrScanLine.X, QrBorderTop.Y, 1000);
            }
        }

        void setFlashLight(object sender, EventArgs e)
        {
            bScanner.ToggleTorch();
            if (bScanner.IsTorchOn)
            {
                cmdFlash.Text = Application.Current.Resources["MDFlashOnIcon"].ToString();
            }
            else
            {
                cmdFlash.Text = Application.Current.Resources["MDFlashOffIcon"].ToString();
            }
        }


        /// <summary>
        /// Runs on every close, including back-button closes; only a scan close (Exiting true)
        /// pushes QrGuestInfo with the scanned text.
        /// </summary>
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();

            if (Exiting)
            {
                await Navigation.PushModalAsync(new QrGuestInfo(bScanner.Result.Text,ref guest, ref wv));

                return;
            }            
        }

        public void InitScanner()
        {
            bScanner.IsScanning = true;

            cmdFlash.Text = Application.Current.Resources["MDFlashOffIcon"].ToString();
        }

        /// <summary>
        /// Scan results can keep arriving after the first; the Exiting check makes only the first
        /// one beep and close the page.
        /// </summary>
        private void bScanner_OnScanResult(ZXing.Result result)
        {
            if (Exiting) return;
            // Set at once so later results return above, and before the pop so OnDisappearing knows
            // this close came from a scan and opens the guest page.
            Exiting = true;

            //add beep sound
            var player = CrossSimpleAudioPlayer.Current;
            player.Load("sounds/beep.wav");
            player.Play();
            // Turns the torch off before leaving so it does not stay lit after the page closes.
            if (bScanner.IsTorchOn) bScanner.ToggleTorch();

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Navigation.PopModalAsync();

            });
        }
    }
}
