/*
 * Android implementation of the camera contract, registered with the Xamarin.Forms dependency
 * service; it passes the call straight to the static camera manager.
 */
using System;
using System.Threading.Tasks;
using BelvoTro.DependencyServices.Interfaces;
using BelvoTro.Droid.DependancyServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xfx;
using Toast = Android.Widget.Toast;
using System.IO;

[assembly: Dependency(typeof(BelvoTro.Droid.CustomCameraService))]

namespace BelvoTro.Droid
{
	public class CustomCameraService : ICustomCameraService
	{
		/// <summary>
		/// Sent as the request code when starting the camera activity, so its result can be matched
		/// to this request.
		/// </summary>
		public const int CUSTOM_CAMERA_TAKE_PICTURE_REQUEST_CODE = 55083694;

		public async Task<MemoryStream> TakePhoto()
		{
			return await CustomAndroidCameraManager.TakePhotoAsync();
		}
	}
}
