/*
 * A modal page that shows a photo with Cancelar and Confirmar buttons. Both buttons pop the page,
 * but only Confirmar sets Confirmed first. OnDisposed fires from OnDisappearing, so a listener can
 * read Confirmed after the page goes.
 */
using System;
using System.IO;
using Xamarin.Forms;

namespace BelvoTro.Views.Qr
{
	public class QrPhotoConfirmation : ContentPage
	{
		public bool Confirmed { get; private set; }

		/// <summary>
		/// Raised when the page closes, whichever way, so the caller's wait ends.
		/// </summary>
		public event EventHandler OnDisposed;

		public QrPhotoConfirmation(MemoryStream photo)
		{
			// ToArray copies the whole buffer whatever the stream's position, and each call of the
			// image factory below gets its own stream over these bytes.
			byte[] photoBytes = photo.ToArray();
			Button cmdCancel = new Button { Text = "Cancelar" };
			cmdCancel.Clicked += async (sender, e) => await Navigation.PopModalAsync();
			Button cmdConfirm = new Button { Text = "Confirmar" };
			cmdConfirm.Clicked += async (sender, e) =>
			{
				Confirmed = true;
				await Navigation.PopModalAsync();
			};
			Content = new StackLayout
			{
				Padding = 20,
				Children =
				{
					new Image { Source = ImageSource.FromStream(() => new MemoryStream(photoBytes)), VerticalOptions = LayoutOptions.FillAndExpand },
					new StackLayout { Orientation = StackOrientation.Horizontal, Children = { cmdCancel, cmdConfirm } }
				}
			};
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			OnDisposed?.Invoke(this, EventArgs.Empty);
		}
	}
}
