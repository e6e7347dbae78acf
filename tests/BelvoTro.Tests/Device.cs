using System;
using System.IO;
using System.Linq;
using BelvoTro.Droid;
using BelvoTro.Views.Login;
using Stubs;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvoTro.Tests
{
	/// <summary>
	/// Starts the app on the stand-in phone as Android's launcher does, against the stand-in server.
	/// </summary>
	static class Device
	{
		/// <summary>
		/// Started once, when the class is first used, and shared by every test.
		/// </summary>
		public static readonly string Server = WebServer.Start();

		public static string Picture(string name) => Path.Combine(AppContext.BaseDirectory, "camera", name);

		public static void Start()
		{
			// Set again on each start because a test may point the app at another server.
			Environment.SetEnvironmentVariable("BELVOTRO_SERVER", Server);
			Phone.SetCamera(null);
			Phone.HasCamera = true;
			lock (Phone.Events)
			{
				Phone.Events.Clear();
			}
			// The page left by an earlier test is remembered so the wait below needs a new
			// LoginPage, not the old one.
			Page previous = Phone.Run(() => Phone.Top);
			Phone.Start(typeof(MainActivity));
			Assert.True(Phone.WaitFor(() => Phone.Top is LoginPage && Phone.Top != previous));
		}

		public static void LogIn(string user, string password)
		{
			Phone.Run(() =>
			{
				Phone.Type("Usuario", user);
				Phone.Type("Contraseña", password);
				Phone.Tap("Entrar");
			});
		}

		public static void StartLoggedIn()
		{
			Start();
			LogIn("recepcion", "hotel123");
			// The login counts only if the server's redirect to mobile.aspx was recorded as a
			// successful navigation.
			Assert.True(Saw($"navigation: {Server}/app_auth.aspx?cr=cmVjZXBjaW9uOmhvdGVsMTIz -> {Server}/mobile.aspx Success"));
		}

		public static bool Saw(string text, int seconds = 15) => Phone.WaitFor(() => Seen(text), seconds);

		public static bool Seen(string text)
		{
			lock (Phone.Events)
			{
				return Phone.Events.Contains(text);
			}
		}
	}
}
