/*
 * Checks the ways the app starts or loads its first pages: SplashActivity creating a new
 * Application, the Splash page ending on LoginPage, and WebBrowser loading app_auth.aspx without
 * credentials, which the server redirects to login.aspx.
 */
using BelvoTro.Droid;
using BelvoTro.Views.Login;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace BelvoTro.Tests
{
	public class PagesTests
	{
		[Fact]
		public void SplashActivityStartsMainActivity()
		{
			Device.Start();
			Application before = Application.Current;
			Phone.Start(typeof(SplashActivity));
			Assert.True(Phone.WaitFor(() => Application.Current != before && Phone.Top is LoginPage));
		}

		[Fact]
		public void SplashPageEndsOnTheLoginPage()
		{
			Device.Start();
			Phone.Run(() => Application.Current.MainPage = new Splash());
			Assert.True(Phone.WaitFor(() => Phone.Top is LoginPage, 20));
		}

		[Fact]
		public void WebBrowserLoadsAppAuth()
		{
			Device.Start();
			Phone.Run(() => Application.Current.MainPage = new WebBrowser());
			Assert.True(Device.Saw($"navigation: {Device.Server}/app_auth.aspx -> {Device.Server}/login.aspx Success"));
		}
	}
}
