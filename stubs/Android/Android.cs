// Stand-in for Mono.Android: the Android types that the app calls, acting on the stand-in phone (Phone.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Stubs;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1
	}

	public class Activity : Content.Context
	{
		protected virtual void OnCreate(OS.Bundle savedInstanceState)
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Content.Intent data)
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnResume()
		{
		}

		public virtual void OnBackPressed()
		{
		}

		internal void Create() => OnCreate(null);
		internal void Pause() => OnPause();
		internal void Resume() => OnResume();

		public void StartActivity(Type type) => Phone.Start(type);

		/// <summary>
		/// Only the camera app is installed: it answers with the picture the camera sees, or Canceled.
		/// </summary>
		public void StartActivityForResult(Content.Intent intent, int requestCode)
		{
			if (intent.Action != Provider.MediaStore.ActionImageCapture)
			{
				// Any other action throws InvalidOperationException in this stub, whereas Android
				// throws ActivityNotFoundException when nothing handles the intent.
				throw new InvalidOperationException("No activity found to handle " + intent.Action);
			}
			Phone.Post(() =>
			{
				if (Phone.Camera == null)
				{
					OnActivityResult(requestCode, Result.Canceled, null);
					return;
				}
				var data = new Content.Intent();
				// The whole picture file goes into the "data" extra here, while Android's camera
				// puts only a small thumbnail bitmap there when no output URI is given.
				data.Extras.Put("data", new Graphics.Bitmap(File.ReadAllBytes(Phone.Camera)));
				OnActivityResult(requestCode, Result.Ok, data);
			});
		}
	}

	public static class Application
	{
		public static Content.Context Context { get; } = new Content.Context();
	}
}

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1,
		NewDocument = 0x80000,
		NewTask = 0x10000000
	}

	public class Context
	{
		private static XElement manifest;

		/// <summary>
		/// The installed app's manifest, read once.
		/// </summary>
		internal static XElement Manifest => manifest ??= XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;

		public string PackageName => (string)Manifest.Attribute("package");

		public Java.IO.File GetExternalFilesDir(string type)
		{
			return new Java.IO.File(Directory.CreateDirectory(Path.Combine(Phone.Storage, type ?? "")).FullName);
		}

		/// <summary>
		/// ACTION_VIEW opens the phone's viewer, which shows the URI and MIME type. As on Android 7 and
		/// newer, a file URI may not leave the app, and the viewer reads a content URI only when granted.
		/// </summary>
		public void StartActivity(Intent intent)
		{
			if (intent.Action != Intent.ActionView)
			{
				throw new InvalidOperationException("No activity found to handle " + intent.Action);
			}
			string data = (string)intent.Data;
			if (data.StartsWith("file:"))
			{
				throw new OS.FileUriExposedException(data + " exposed beyond app through Intent.getData()");
			}
			Phone.Print("view", intent.Flags.HasFlag(ActivityFlags.GrantReadUriPermission) ? data + " " + intent.Type : "Permission Denial: " + data);
		}
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";

		public Intent(string action = null)
		{
			Action = action;
		}

		public string Action { get; }
		public Net.Uri Data { get; private set; }
		public string Type { get; private set; }
		public OS.Bundle Extras { get; } = new OS.Bundle();
		public ActivityFlags Flags { get; private set; }

		public Intent SetDataAndType(Net.Uri data, string type)
		{
			Data = data;
			Type = type;
			return this;
		}

		/// <summary>
		/// The phone runs one task, so only the URI grant matters.
		/// </summary>
		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}
	}
}

namespace Android.Content.PM
{
	public enum ConfigChanges
	{
	}
}

namespace Android.OS
{
	public class Bundle
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

		internal void Put(string key, object value) => values[key] = value;
	}

	public static class Environment
	{
		public const string DirectoryDocuments = "Documents";
	}

	public class FileUriExposedException : Exception
	{
		public FileUriExposedException(string message) : base(message)
		{
		}
	}

	public static class Process
	{
		public static int MyPid() => System.Environment.ProcessId;

		/// <summary>
		/// The pid is ignored in this stub: this process always exits with code 9, unlike Android,
		/// which kills the process with the given id.
		/// </summary>
		public static void KillProcess(int pid)
		{
			Phone.Print("process", "killed");
			System.Environment.Exit(9);
		}
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
	}
}

namespace Android.Graphics
{
	public readonly record struct Color(uint Argb)
	{
		public static Color Lime => new Color(0xFF00FF00);
	}

	public class Paint
	{
	}

	public class Bitmap
	{
		private readonly byte[] picture;

		internal Bitmap(byte[] picture)
		{
			this.picture = picture;
		}

		public enum CompressFormat
		{
			Jpeg
		}

		/// <summary>
		/// The camera's pictures are already compressed, so they are written as they are.
		/// </summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			// Format and quality are ignored here, and the stored bytes are written unchanged,
			// whereas Android encodes the bitmap in that format at that quality.
			stream.Write(picture, 0, picture.Length);
			return true;
		}
	}
}

namespace Android.Net
{
	public class Uri
	{
		private readonly string text;

		internal Uri(string text)
		{
			this.text = text;
		}

		public static explicit operator string(Uri uri) => uri?.text;
	}
}

namespace Android.Runtime
{
	public static class ResourceIdManager
	{
		/// <summary>
		/// Library resource ids are fixed at build time here, so there is nothing to update.
		/// </summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Views
{
	public enum LayerType
	{
		None,
		Software,
		Hardware
	}
}

namespace Android.Widget
{
	public class Toast
	{
	}

	public class EditText
	{
		public Graphics.Color TextColor { get; private set; }

		public void SetTextColor(Graphics.Color color) => TextColor = color;
	}
}

namespace Android.Webkit
{
	public enum MixedContentHandling
	{
		AlwaysAllow,
		NeverAllow,
		CompatibilityMode
	}

	public class WebSettings
	{
		public enum RenderPriority
		{
			Normal,
			High,
			Low
		}

		public MixedContentHandling MixedContentMode { get; set; }
		public bool JavaScriptEnabled { get; set; }
		public bool AllowFileAccess { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool DatabaseEnabled { get; set; }
		public long AppCacheMaxSize { get; private set; }
		public bool AppCacheEnabled { get; private set; }
		public RenderPriority Priority { get; private set; }

		public void SetAppCacheMaxSize(long size) => AppCacheMaxSize = size;
		public void SetAppCacheEnabled(bool enabled) => AppCacheEnabled = enabled;
		public void SetRenderPriority(RenderPriority priority) => Priority = priority;
	}

	public class WebView
	{
		public WebSettings Settings { get; } = new WebSettings();
		public Views.LayerType LayerType { get; private set; }

		public void SetLayerType(Views.LayerType layerType, Graphics.Paint paint) => LayerType = layerType;
	}

	public class MimeTypeMap
	{
		private static readonly Dictionary<string, string> types = new Dictionary<string, string>
		{
			{ "pdf", "application/pdf" },
			{ "txt", "text/plain" }
		};

		public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

		/// <summary>
		/// Only pdf and txt are known in this stub, so any other extension gives null, while
		/// Android maps many more extensions.
		/// </summary>
		public string GetMimeTypeFromExtension(string extension) => types.TryGetValue(extension, out var type) ? type : null;

		public static string GetFileExtensionFromUrl(string url)
		{
			string name = url.Split('#')[0].Split('?')[0];
			name = name.Substring(name.LastIndexOf('/') + 1);
			int dot = name.LastIndexOf('.');
			return dot < 0 ? "" : name.Substring(dot + 1);
		}
	}
}

namespace AndroidX.Core.Content
{
	/// <summary>
	/// Stand-in for AndroidX.Core's FileProvider: the manifest's provider with this authority names
	/// its paths resource, and a file under one of those folders gets a content URI.
	/// </summary>
	public class FileProvider
	{
		private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

		public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
		{
			XElement provider = Android.Content.Context.Manifest.Descendants("provider").FirstOrDefault(p => (string)p.Attribute(android + "authorities") == authority)
				?? throw new ArgumentException("Couldn't find meta-data for provider with authority " + authority);
			string paths = (string)provider.Element("meta-data").Attribute(android + "resource");
			// Only external-files-path roots are read here; AndroidX FileProvider also honours
			// files-path, cache-path, external-path and other root kinds, which match nothing in
			// this stub.
			foreach (XElement root in XDocument.Load(Path.Combine(AppContext.BaseDirectory, paths.Substring(paths.IndexOf('/') + 1) + ".xml")).Root.Elements("external-files-path"))
			{
				string folder = Path.Combine(context.GetExternalFilesDir(null).Path, (string)root.Attribute("path"));
				string relative = Path.GetRelativePath(folder, file.Path);
				if (!relative.StartsWith(".."))
				{
					return new Android.Net.Uri($"content://{authority}/{root.Attribute("name").Value}/{relative}");
				}
			}
			throw new ArgumentException("Failed to find configured root that contains " + file.Path);
		}
	}
}

namespace Java.IO
{
	public class File
	{
		public File(string path)
		{
			Path = path;
		}

		public File(string parent, string child) : this(System.IO.Path.Combine(parent, child))
		{
		}

		public string Path { get; }

		public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
	}
}
