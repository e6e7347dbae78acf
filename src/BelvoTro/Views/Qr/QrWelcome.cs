using BelvoTro.Classes.QrScan;
using Xamarin.Forms;

namespace BelvoTro.Views.Qr
{
	public class QrWelcome : ContentPage
	{
		private GuestInfo guest;
		private WebView wv;

		/// <summary>
		/// Each scan fills a fresh guest, which is handed back to the caller through the reference.
		/// </summary>
		public QrWelcome(ref GuestInfo _guest, ref WebView web)
		{
			_guest = new GuestInfo();
			guest = _guest;
			wv = web;

			Button cmdScan = new Button { Text = "Escanear" };
			cmdScan.Clicked += async (sender, e) => await Navigation.PushModalAsync(new QrScanPage(ref guest, ref wv));
			Button cmdClose = new Button { Text = "Cerrar" };
			cmdClose.Clicked += async (sender, e) => await Navigation.PopModalAsync();
			Content = new StackLayout
			{
				Padding = 20,
				VerticalOptions = LayoutOptions.Center,
				Children = { new Label { Text = "Escanee el código QR del documento del huésped" }, cmdScan, cmdClose }
			};
		}
	}
}
