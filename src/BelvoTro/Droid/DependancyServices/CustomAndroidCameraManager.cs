/*
 * Launches the system camera and waits on two static fields shared with other code, which must set
 * the bitmap and complete the task source. The photo is then JPEG-compressed into a memory stream.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Widget;
using Android.Provider;
using Android.Graphics;
using Android.Content;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using System.Diagnostics;

namespace BelvoTro.Droid.DependancyServices
{
	public static class CustomAndroidCameraManager
	{
		/// <summary>
		/// Recreated on each call; awaiting its task suspends TakePhotoAsync until the camera
		/// result is reported.
		/// </summary>
		public static TaskCompletionSource<bool> TakeAndroidPhotoAsyncCompletion;
		public static Bitmap AndroidTakenPhoto;

		public static async Task<MemoryStream> TakePhotoAsync()
		{
			var photoStream = new MemoryStream();
			try
			{
				TakeAndroidPhotoAsyncCompletion = new TaskCompletionSource<bool>();
				AndroidTakenPhoto = null;
				var activity = Xamarin.Forms.Forms.Context as Android.App.Activity;
				var intent = new Intent(MediaStore.ActionImageCapture);
				activity.StartActivityForResult(intent, CustomCameraService.CUSTOM_CAMERA_TAKE_PICTURE_REQUEST_CODE);
				await TakeAndroidPhotoAsyncCompletion.Task;

				// With no bitmap, or after any exception, the caller gets an empty stream rather
				// than an error.
				if (AndroidTakenPhoto != null)
				{
					// Quality 50 on the 0 to 100 JPEG scale.
					AndroidTakenPhoto.Compress(Bitmap.CompressFormat.Jpeg, 50, photoStream);
					AndroidTakenPhoto = null;
				}
			}
			catch (System.Exception)
			{
			}

			return photoStream;
		}
	}
}
