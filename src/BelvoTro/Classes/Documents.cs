using System;
using System.IO;
using System.Net.Http;
using BelvoTro.Droid.Renderers;
using Xamarin.Forms;

namespace BelvoTro.Classes
{
	public class Documents
	{
		/// <summary>
		/// True while a download runs; MainPage lets the web view handle PDF links meanwhile.
		/// </summary>
		public bool isBusyDownloading;

		/// <summary>
		/// Saves the file, named after the URL's last segment, in the app's external Documents folder
		/// and opens it in the phone's viewer.
		/// </summary>
		public async void DownloadPdfFile(string url, WebView wv)
		{
			isBusyDownloading = true;
			try
			{
				string name = Path.GetFileName(new Uri(url).LocalPath);
				string folder = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments).Path;
				using (HttpClient client = new HttpClient())
				{
					File.WriteAllBytes(Path.Combine(folder, name), await client.GetByteArrayAsync(url));
				}
				DependencyService.Get<IFileViewer>().ShowPDFTXTFromLocal(name);
			}
			catch (Exception ex)
			{
				DevHelper.WriteLog($"DownloadPdfFile | URL: {url} | {ex.Message}");
			}
			finally
			{
				isBusyDownloading = false;
			}
		}
	}
}
