/*
 * Shows identity fields read from a scanned QR string, optionally adds a document photo, and sends
 * the result to a web page. When the page appears, the QR text is split on '@' and the pieces fill
 * the labels. Confirming copies the labels into the shared guest object and attaches any confirmed
 * photo as base64. It then calls a JavaScript function in the web view and closes the modal. Photo
 * capture runs through the media plugin, then waits until a confirmation page reports that it was
 * disposed.
 */
using BelvoTro.Classes.QrScan;
using BelvoTro.Controls;
using BelvoTro.DependencyServices.Interfaces;
using BelvoTro.Views.Qr;
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrGuestInfo : ContentPage
    {
        private string qrInfo;
        /// <summary>
        /// Holds the bytes of the last confirmed photo; stays null until the user accepts one on
        /// the confirmation page.
        /// </summary>
        private byte[] PhotoBytes;

        BelvoTro.Classes.QrScan.GuestInfo Guest;
        Loader LoaderSpinner;
        WebView wv;
        bool Exiting = false;

        public QrGuestInfo(string _qrInfo, ref BelvoTro.Classes.QrScan.GuestInfo _Guest, ref WebView web)
        {

            InitializeComponent();
            Guest = _Guest;
            this.wv = web;
            // The loader overlay is built around the LoaderLayout element from the XAML, so
            // InitializeComponent must run first.
            LoaderSpinner = new Loader(ref LoaderLayout);
            qrInfo = _qrInfo;
        }

        protected override void OnAppearing()
        {
            CheckQR();
            base.OnAppearing();
        }


        public async void CheckQR()
        {
            try
            {
                // Fields at indexes 1–4, 6 and 7 are used, so a valid string needs at least eight
                // parts. Example: "x@Doe@Ann@F@123@y@1990-01-01@2015-05-05" gives last name Doe
                // and birth date 1990-01-01. Fewer parts, or a null string, throws and lands in
                // the catch.
                string[] datosGuest = this.qrInfo.Split('@', StringSplitOptions.None);
                lblLastName.Text = datosGuest[1];
                lblFirstName.Text = datosGuest[2];
                lblGender.Text = datosGuest[3];
                lblIDNumber.Text = datosGuest[4];
                lblBirthDate.Text = datosGuest[6];
                lblIssueDate.Text = datosGuest[7];
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Código QR no valido", "OK");
                // An unreadable QR closes this page after the alert, so the user never sees empty
                // labels.
                await Navigation.PopModalAsync();
            }
        }

        public async void cmdConfirm_Click(object sender, EventArgs e)
        {
            bool takeDocumentPhoto = await DisplayAlert("Confirmación", "¿Desea tomar una foto del Documento?", "Aceptar", "Cancelar");
            List<string> lstScannedDocs = new List<string>();

            if (takeDocumentPhoto)
            {
                LoaderSpinner.ShowLoading();
                await TakePhotoAsync();
                LoaderSpinner.DestroyLoading();

                if (PhotoBytes != null)
                {
                    string base64Str = Convert.ToBase64String(PhotoBytes);
                    lstScannedDocs.Add(base64Str);

                    Guest.ScannedDocuments = lstScannedDocs;
                }
            }

            Guest.Name = lblFirstName.Text;
            Guest.LastName = lblLastName.Text;
            Guest.Gender = lblGender.Text;
            Guest.IDNumber = lblIDNumber.Text;
            Guest.IssueDate = lblIssueDate.Text;
            Guest.BirthDate = lblBirthDate.Text;
            Guest.ScannedDocuments = lstScannedDocs;

            setGuestInfo(Guest);

            // With Exiting set, OnDisappearing pops one more modal page after this one closes.
            Exiting = true;
            await Navigation.PopModalAsync();
        }

        protected override async void OnDisappearing()
        {
            if (Exiting)
            {
                await Navigation.PopModalAsync();
            }
            base.OnDisappearing();
        }

        private void setGuestInfo(GuestInfo g)
        {
            string docScan = "";
            // Only the first scanned document reaches the web page; with no photo, an empty string
            // is sent.
            if (g.ScannedDocuments.Count > 0)
            {
                docScan = g.ScannedDocuments[0];
            }

            // Arguments go in the order name, last name, ID number, photo. Each is escaped because
            // it sits inside a single-quoted JavaScript literal.
            this.wv.Eval(string.Format("setCustomerFields('{0}','{1}','{2}','{3}')", EscapeJs(g.Name), EscapeJs(g.LastName), EscapeJs(g.IDNumber), EscapeJs(docScan)));
        }

        private static string EscapeJs(string value)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled again: O'Neil becomes O\'Neil. Null becomes an empty string.
            return (value ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private async Task TakePhotoAsync()
        {
            MemoryStream photoStream = await TakeCrossPlatfromPhotoAsync();
            // A cancelled camera returns an empty stream, so this exits and leaves PhotoBytes as
            // it was.
            if (photoStream?.Length == 0)
            {
                return;
            }
            EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

            QrPhotoConfirmation PhotoConfirm = new QrPhotoConfirmation(photoStream);
            PhotoConfirm.OnDisposed += (sender, e) =>
            {
                waitHandle.Set();
            };

            await Navigation.PushModalAsync(PhotoConfirm);
            // The blocking wait runs on a pool thread so the UI thread stays free to show the
            // confirmation page. The wait ends when its OnDisposed handler sets the auto-reset
            // handle.
            await Task.Run(() => waitHandle.WaitOne());

            if (PhotoConfirm.Confirmed)
            {
                // ToArray copies the whole buffer whatever the stream position, so the position
                // left at the end by CopyTo does not matter.
                PhotoBytes = photoStream.ToArray();
            }
        }

        private async Task<MemoryStream> TakeCrossPlatfromPhotoAsync()
        {
            MemoryStream photoStream = new MemoryStream();
            // Medium size, quality 60, rear camera, and no album copy keep the base64 payload
            // small.
            Plugin.Media.Abstractions.MediaFile photo = await CrossMedia.Current.TakePhotoAsync(
            new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium,
                CompressionQuality = 60,
                SaveToAlbum = false,
                DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Rear
            });

            if (photo != null)
            {
                // The photo and its stream are disposed once copied; only the in-memory copy is
                // returned.
                using (photo)
                using (Stream stream = photo.GetStream())
                {
                    stream.CopyTo(photoStream);
                }

            }

            return photoStream;
        }

        private async Task<MemoryStream> TakeAndroidPhotoAsync()
        {
            ICustomCameraService cameraService = DependencyService.Get<ICustomCameraService>();
            return await cameraService.TakePhoto();
        }

        public async void cmdCancel_Click(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
