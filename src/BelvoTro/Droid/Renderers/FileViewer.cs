/*
 * Opens a named file from the app's external Documents folder in whichever app handles its type.
 * It does nothing when the file is absent.
 */
using System;
using Android.Content;
using Android.Webkit;
using Java.IO;
using System.IO;
using Xamarin.Essentials;
using Environment = Android.OS.Environment;
using Forms = Xamarin.Forms.Application;
using Uri = Android.Net.Uri;
using BelvoTro.Droid.Renderers;
using AndroidX.Core.Content;

[assembly: Xamarin.Forms.Dependency(typeof(FileViewer))]

namespace BelvoTro.Droid.Renderers
{
	public class FileViewer : IFileViewer
	{
		public void ShowPDFTXTFromLocal(string filename)
		{
			var docsFolder = Android.App.Application.Context.GetExternalFilesDir(Environment.DirectoryDocuments).Path;
			var file = new Java.IO.File(docsFolder, filename);
			if (file.Exists())
			{
				// Intent building and launch are posted to the UI thread.
				Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
				{
					// A content URI: Android 7 and newer refuse a file URI handed to another app.
					var uri = FileProvider.GetUriForFile(Android.App.Application.Context, Android.App.Application.Context.PackageName + ".fileprovider", file);

					Intent intent = new Intent(Intent.ActionView);
					// The MIME type comes from the lowercased extension of the URI string. For
					// example, "Report.PDF" gives "pdf", which maps to "application/pdf". An
					// unknown extension yields null.
					String mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(MimeTypeMap.GetFileExtensionFromUrl((string)uri).ToLower());
					intent.SetDataAndType(uri, mimeType);
					// GrantReadUriPermission lets the receiving app read the content URI. NewTask
					// is needed because the activity is started from the application context
					// rather than an activity.
					intent.SetFlags(ActivityFlags.NewDocument | ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);
					try
					{
						// A missing viewer throws here, and the catch ignores it.
						Android.App.Application.Context.StartActivity(intent);
					}
					catch (Exception)
					{

					}
				});
			}
		}
	}
}
