// Stand-ins for Plugin.Permissions, Plugin.Media, Plugin.SimpleAudioPlayer, Plugin.CurrentActivity, Xfx.Controls
// and Xamarin.CommunityToolkit: the members the app calls, answered by the stand-in phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Stubs;

namespace Plugin.Permissions.Abstractions
{
	public enum Permission
	{
		Camera,
		Storage
	}

	public enum PermissionStatus
	{
		Denied,
		Granted
	}
}

namespace Plugin.Permissions
{
	public class CrossPermissions
	{
		public static CrossPermissions Current { get; } = new CrossPermissions();

		public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
		{
			return Task.FromResult(Phone.Granted.Contains(permission.ToString()) ? PermissionStatus.Granted : PermissionStatus.Denied);
		}

		/// <summary>
		/// The phone's user allows each permission, unless the phone was started refusing it.
		/// </summary>
		public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
		{
			var answers = new Dictionary<Permission, PermissionStatus>();
			foreach (Permission permission in permissions)
			{
				bool allowed = !Phone.Denied.Contains(permission.ToString());
				if (allowed)
				{
					Phone.Granted.Add(permission.ToString());
				}
				answers[permission] = allowed ? PermissionStatus.Granted : PermissionStatus.Denied;
				Phone.Print("permission", $"{permission} {answers[permission]}");
			}
			return Task.FromResult(answers);
		}
	}
}

namespace Plugin.Media.Abstractions
{
	public enum PhotoSize
	{
		Small,
		Medium,
		Large
	}

	public enum CameraDevice
	{
		Rear,
		Front
	}

	public class StoreCameraMediaOptions
	{
		public PhotoSize PhotoSize { get; set; }
		public int CompressionQuality { get; set; }
		public bool SaveToAlbum { get; set; }
		public CameraDevice DefaultCamera { get; set; }
	}

	public class MediaFile : IDisposable
	{
		private byte[] picture;

		internal MediaFile(byte[] picture)
		{
			this.picture = picture;
		}

		public Stream GetStream() => new MemoryStream(picture, false);

		public void Dispose() => picture = null;
	}
}

namespace Plugin.Media
{
	public class CrossMedia
	{
		public static CrossMedia Current { get; } = new CrossMedia();

		public bool IsCameraAvailable => Phone.HasCamera;
		public bool IsTakePhotoSupported => true;

		public Task<bool> Initialize() => Task.FromResult(true);

		/// <summary>
		/// The picture the phone's camera sees, or null when the user cancels.
		/// </summary>
		public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
		{
			// The options are ignored in this stub, so the picture comes back byte for byte as the
			// file, while the real plugin resizes and compresses the photo.
			return Task.FromResult(Phone.Camera == null ? null : new MediaFile(File.ReadAllBytes(Phone.Camera)));
		}
	}
}

namespace Plugin.SimpleAudioPlayer
{
	public class CrossSimpleAudioPlayer
	{
		private string asset;

		public static CrossSimpleAudioPlayer Current { get; } = new CrossSimpleAudioPlayer();

		/// <summary>
		/// Loads one of the app's assets; false when there is no such asset.
		/// </summary>
		public bool Load(string fileName)
		{
			asset = File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", fileName)) ? fileName : null;
			return asset != null;
		}

		public void Play()
		{
			if (asset != null)
			{
				// Instead of playing audio, as the real player does, this stub only records the
				// asset's name as a sound event.
				Phone.Print("sound", asset);
			}
		}
	}
}

namespace Plugin.CurrentActivity
{
	public class CrossCurrentActivity
	{
	}
}

namespace Xfx
{
	public class XfxEntry
	{
	}
}

namespace Xamarin.CommunityToolkit.Helpers
{
	public static class XCT
	{
		public static void Init()
		{
		}
	}
}
