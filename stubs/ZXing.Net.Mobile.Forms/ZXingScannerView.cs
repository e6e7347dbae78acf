// Stand-in for ZXing.Net.Mobile.Forms' scanner view: while scanning, it decodes the picture that the
// stand-in phone's camera sees (a binary PGM) with the real ZXing.Net, off the main thread, one picture
// at a time; while the phone is paused the camera is released.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Stubs;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
	public class ZXingScannerView : View
	{
		private readonly object camera = new object();
		private bool isScanning;

		public delegate void ScanResultDelegate(Result result);

		public event ScanResultDelegate OnScanResult;

		public ZXingScannerView()
		{
			Phone.CameraChanged += Scan;
		}

		public bool IsScanning
		{
			get => isScanning;
			set
			{
				isScanning = value;
				Scan();
			}
		}

		public bool IsTorchOn { get; private set; }

		public Result Result { get; private set; }

		public void ToggleTorch() => IsTorchOn = !IsTorchOn;

		private void Scan()
		{
			string picture = Phone.Camera;
			if (!isScanning || picture == null || Phone.Paused)
			{
				return;
			}
			Task.Run(() =>
			{
				lock (camera)
				{
					Result result = new BarcodeReaderGeneric().Decode(ReadPgm(picture));
					if (result != null && isScanning)
					{
						Result = result;
						OnScanResult?.Invoke(result);
					}
				}
			});
		}

		/// <summary>
		/// A binary PGM: "P5", width, height and maximum value, then one byte a pixel.
		/// </summary>
		private static LuminanceSource ReadPgm(string path)
		{
			byte[] data = File.ReadAllBytes(path);
			string[] header = new string[4];
			int position = 0;
			for (int i = 0; i < 4; i++)
			{
				while (char.IsWhiteSpace((char)data[position]))
				{
					position++;
				}
				int start = position;
				while (!char.IsWhiteSpace((char)data[position]))
				{
					position++;
				}
				header[i] = Encoding.ASCII.GetString(data, start, position - start);
			}
			if (header[0] != "P5")
			{
				throw new InvalidDataException("Not a binary PGM: " + path);
			}
			int width = int.Parse(header[1]);
			int height = int.Parse(header[2]);
			byte[] pixels = new byte[width * height];
			Array.Copy(data, position + 1, pixels, 0, pixels.Length);
			return new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
		}
	}
}
