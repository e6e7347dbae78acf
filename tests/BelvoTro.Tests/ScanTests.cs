using System;
using System.IO;
using System.Threading;
using BelvoTro.Views.Qr;
using Stubs;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace BelvoTro.Tests
{
	public class ScanTests
	{
		private static QrScanPage OpenScanner()
		{
			Phone.Run(() => Phone.Tap("Escanear"));
			Assert.True(Phone.WaitFor(() => Phone.Top is QrScanPage));
			return Phone.Run(() => (QrScanPage)Phone.Top);
		}

		private static bool LineStops(QrScanPage page) => Phone.WaitFor(() => !page.FindByName<BoxView>("QrScanLine").AnimationIsRunning("TranslateTo"), 5);

		private static QrScanPage StartScanner()
		{
			Device.StartLoggedIn();
			Phone.Run(() => Phone.Link("scanDni"));
			Assert.True(Phone.WaitFor(() => Phone.Top is QrWelcome));
			return OpenScanner();
		}

		private static void Scan(string picture)
		{
			StartScanner();
			Phone.SetCamera(Device.Picture(picture));
			Assert.True(Device.Saw("sound: sounds/beep.wav"));
			Assert.True(Phone.WaitFor(() => Phone.Top is QrGuestInfo));
		}

		[Fact]
		public void ScannedCodeAndPhotoReachThePageEscaped()
		{
			Scan("dni.pgm");
			Phone.Run(() => Phone.Tap("Confirmar"));
			Assert.True(Device.Saw("alert: Confirmación: ¿Desea tomar una foto del Documento? [Aceptar] [Cancelar]"));
			Phone.Run(() => Phone.Answer("Aceptar"));
			Assert.True(Phone.WaitFor(() => Phone.Top is QrPhotoConfirmation));
			Phone.Run(() => Phone.Tap("Confirmar"));

			string photo = Convert.ToBase64String(File.ReadAllBytes(Device.Picture("dni.pgm")));
			// The surname's apostrophe is escaped with a backslash, and the photo is the base64 of
			// the picture file's bytes.
			Assert.True(Device.Saw($"js: setCustomerFields('MARIA','O\\'NEIL','12345678','{photo}')"));
			Assert.True(Phone.WaitFor(() => Phone.Top is MainPage));
		}

		[Fact]
		public void InvalidCodeAlertsAndClosesTheGuestPage()
		{
			Scan("invalid.pgm");
			Assert.True(Device.Saw("alert: Error: Código QR no valido [] [OK]"));
			Phone.Run(() => Phone.Answer("OK"));
			Assert.True(Phone.WaitFor(() => Phone.Top is QrWelcome));
		}

		[Fact]
		public void ResultsArrivingTogetherCloseTheScannerOnceAndEachCloseStopsItsLine()
		{
			QrScanPage page = StartScanner();
			int results = 0;
			page.FindByName<ZXingScannerView>("bScanner").OnScanResult += result => Interlocked.Increment(ref results);
			// Both pictures are set and both results awaited inside one Phone.Run call, so both
			// results are raised before the phone runs the next step.
			Phone.Run(() =>
			{
				Phone.SetCamera(Device.Picture("dni.pgm"));
				Phone.SetCamera(Device.Picture("dni.pgm"));
				Assert.True(SpinWait.SpinUntil(() => results == 2, 15000));
			});
			Assert.True(Phone.WaitFor(() => Phone.Top is QrGuestInfo));
			lock (Phone.Events)
			{
				// A single beep shows that only one of the two results closed the scanner.
				Assert.Single(Phone.Events, e => e == "sound: sounds/beep.wav");
			}
			Assert.True(LineStops(page));

			// Cleared first, because the scanner view does not scan while the camera shows no
			// picture, so the reopened scanner stays open until Back.
			Phone.SetCamera(null);
			Phone.Run(Phone.Back);
			Assert.True(Phone.WaitFor(() => Phone.Top is QrWelcome));
			page = OpenScanner();
			Phone.Run(Phone.Back);
			Assert.True(Phone.WaitFor(() => Phone.Top is QrWelcome));
			// This is the second scanner, left with Back and no result; its line must stop as
			// well.
			Assert.True(LineStops(page));
		}
	}
}
