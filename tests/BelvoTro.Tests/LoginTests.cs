/*
 * Tests the login page. A valid user lands on MainPage with the loader hidden and the web view at
 * mobile.aspx. An empty password, a wrong password or an unreachable server each leave the app on
 * LoginPage.
 */
using System;
using System.Linq;
using Android.Webkit;
using BelvoTro.Views.Login;
using Stubs;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace BelvoTro.Tests
{
	public class LoginTests
	{
		[Fact]
		public void LogInReachesTheMobilePageWithTheLoaderHidden()
		{
			Device.Start();
			Entry user = ((StackLayout)((LoginPage)Phone.Top).Content).Children.OfType<Entry>().First();
			// Checks the text colour the Android renderer applied to the user entry, not the Forms
			// property.
			Assert.Equal(Android.Graphics.Color.Lime, ((EntryRenderer)Phone.Renderers[user]).Control.TextColor);

			Device.LogIn("recepcion", "hotel123");
			// Waiting for MainPage alone is not enough; the loader's backdrop must also be hidden
			// once the page has loaded.
			Assert.True(Phone.WaitFor(() => Phone.Top is MainPage page && !page.FindByName<AbsoluteLayout>("Loader_BackDrop").IsVisible));
			var web = Phone.Run(() => Phone.Top.FindByName<Xamarin.Forms.WebView>("wvMain"));
			var browser = (WebViewRenderer)Phone.Renderers[web];
			Assert.Equal(Device.Server + "/mobile.aspx", browser.Url);
			Assert.True(browser.Control.Settings.JavaScriptEnabled);
			Assert.Equal(MixedContentHandling.CompatibilityMode, browser.Control.Settings.MixedContentMode);
		}

		[Fact]
		public void RefusedLoginsStayOnOrReturnToTheLoginPage()
		{
			Device.Start();
			Device.LogIn("recepcion", "");
			// An empty password is caught before any request is made and is shown as an alert.
			Assert.True(Device.Saw("alert: Error: Ingrese usuario y contraseña [] [OK]"));
			Assert.IsType<LoginPage>(Phone.Top);

			Device.LogIn("recepcion", "wrong");
			// The server redirects wrong credentials to login.aspx, and the app goes back to its
			// own login page.
			Assert.True(Device.Saw($"navigation: {Device.Server}/app_auth.aspx?cr=cmVjZXBjaW9uOndyb25n -> {Device.Server}/login.aspx Success"));
			Assert.True(Phone.WaitFor(() => Phone.Top is LoginPage));

			// Nothing listens on port 1, so the navigation fails; the next Device.Start sets the
			// variable back.
			Environment.SetEnvironmentVariable("BELVOTRO_SERVER", "http://127.0.0.1:1");
			Device.LogIn("recepcion", "hotel123");
			Assert.True(Device.Saw("navigation: http://127.0.0.1:1/app_auth.aspx?cr=cmVjZXBjaW9uOmhvdGVsMTIz -> http://127.0.0.1:1/app_auth.aspx?cr=cmVjZXBjaW9uOmhvdGVsMTIz Failure"));
			Assert.True(Phone.WaitFor(() => Phone.Top is LoginPage));
		}
	}
}
