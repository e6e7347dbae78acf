using System;
using System.IO;
using BelvoTro.Views.Qr;
using Stubs;
using Xunit;

namespace BelvoTro.Tests
{
	public class ScanTests
	{
		private static void Scan(string picture)
		{
			Device.StartLoggedIn();
			Phone.Run(() => Phone.Link("scanDni"));
			Assert.True(Phone.WaitFor(() => Phone.Top is QrWelcome));
			Phone.Run(() => Phone.Tap("Escanear"));
			Assert.True(Phone.WaitFor(() => Phone.Top is QrScanPage));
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
	}
}
