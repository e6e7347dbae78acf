using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using BelvoTro.Droid.DependancyServices;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace BelvoTro.Droid
{
	[Activity(Label = "BelvoTro", MainLauncher = true)]
	public class MainActivity : FormsAppCompatActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			Forms.Init(this, bundle);
			LoadApplication(new App());
		}

		/// <summary>
		/// The camera's answer to CustomAndroidCameraManager: keeps the picture when there is one and
		/// completes the pending photo task either way.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == CustomCameraService.CUSTOM_CAMERA_TAKE_PICTURE_REQUEST_CODE)
			{
				if (resultCode == Result.Ok)
				{
					CustomAndroidCameraManager.AndroidTakenPhoto = (Bitmap)data.Extras.Get("data");
				}
				CustomAndroidCameraManager.TakeAndroidPhotoAsyncCompletion?.TrySetResult(true);
			}
		}
	}
}
