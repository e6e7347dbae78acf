/*
 * Replaces the renderer for every Xamarin.Forms WebView on Android. It turns on JavaScript, file
 * access, DOM storage, databases and an app cache, and uses hardware-layer rendering.
 */
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using BelvoTro.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(WebViewRender))]

namespace BelvoTro.Droid.Renderers
{
	public class WebViewRender : WebViewRenderer
	{

		public WebViewRender(Context context) : base(context)
		{

		}
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
		{
			base.OnElementChanged(e);

			// Compatibility mode lets an HTTPS page load some HTTP subresources, such as images.
			Control.Settings.MixedContentMode = MixedContentHandling.CompatibilityMode;
			Control.Settings.JavaScriptEnabled = true;
			Control.Settings.AllowFileAccess = true;
			Control.Settings.LoadWithOverviewMode = true;
			Control.Settings.DomStorageEnabled = true;
			Control.Settings.DatabaseEnabled = true;
			// Cache limit is 8 × 1024 × 1024 = 8,388,608 bytes (8 MiB).
			Control.Settings.SetAppCacheMaxSize(8 * 1024 * 1024);
			Control.Settings.SetAppCacheEnabled(true);
			Control.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
			Control.SetLayerType(Android.Views.LayerType.Hardware, null);
		}
	}
}
