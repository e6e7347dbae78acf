// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, the activity that hosts the app, and the renderers.
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Stubs;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}

	public static class Forms
	{
		private static bool initialized;

		public static Context Context { get; private set; }

		/// <summary>
		/// Installs the phone's platform services, the default renderers and the app's exported ones.
		/// </summary>
		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			if (initialized)
			{
				return;
			}
			initialized = true;
			Device.PlatformServices = new Phone.PlatformServices();
			DependencyService.Register<ISystemResourcesProvider, SystemResources>();
			// Only Entry and WebView get default renderers in this stub, unlike Xamarin.Forms on
			// Android, which registers renderers for its built-in controls; other elements get a
			// renderer only through ExportRenderer.
			Registrar.Registered.Register(typeof(Entry), typeof(EntryRenderer));
			Registrar.Registered.Register(typeof(WebView), typeof(WebViewRenderer));
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), Page.AlertSignalName, (page, alert) => Phone.Alert(alert));
		}

		private class SystemResources : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public class FormsAppCompatActivity : Activity
	{
		private Application application;

		protected void LoadApplication(Application application)
		{
			this.application = application;
			Phone.Load(application);
			application.SendStart();
		}

		public override void OnBackPressed()
		{
			Phone.Top.SendBackButtonPressed();
		}

		protected override void OnPause()
		{
			application.SendSleep();
		}

		protected override void OnResume()
		{
			application.SendResume();
		}
	}

	public interface IVisualElementRenderer : IRegisterable
	{
		void SetElement(VisualElement element);
	}

	public abstract class ViewRenderer<TView, TNativeView> : IVisualElementRenderer where TView : View
	{
		/// <summary>
		/// The stand-in controls need no context, so it is not kept.
		/// </summary>
		protected ViewRenderer(Context context)
		{
		}

		public TView Element { get; private set; }
		public TNativeView Control { get; protected set; }

		public void SetElement(VisualElement element)
		{
			TView old = Element;
			Element = (TView)element;
			OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
		{
		}
	}

	public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
	{
		public EntryRenderer(Context context) : base(context)
		{
			Control = new global::Android.Widget.EditText();
		}
	}

	/// <summary>
	/// The phone's browser: loads the element's source, follows link taps, sends Navigating and Navigated.
	/// </summary>
	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
	{
		private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		public WebViewRenderer(Context context) : base(context)
		{
			Control = new global::Android.Webkit.WebView();
		}

		public string Url { get; private set; }
		public List<string> Links { get; } = new List<string>();

		/// <summary>
		/// Scripts sent through Eval are only printed and never run, and only a UrlWebViewSource is
		/// loaded. Xamarin's renderer runs the scripts in the page and also displays HTML sources.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			((IWebViewController)e.NewElement).EvalRequested += (sender, args) => Phone.Print("js", args.Script);
			if (e.NewElement.Source is UrlWebViewSource source)
			{
				Load(source.Url);
			}
		}

		public void Tap(string href) => Load(new Uri(new Uri(Url), href).AbsoluteUri);

		private async void Load(string url)
		{
			var source = new UrlWebViewSource { Url = url };
			var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
			((IWebViewController)Element).SendNavigating(navigating);
			if (navigating.Cancel)
			{
				return;
			}
			var result = WebNavigationResult.Success;
			string html = "";
			Phone.Loading++;
			try
			{
				using (HttpResponseMessage response = await http.GetAsync(url))
				{
					url = response.RequestMessage.RequestUri.AbsoluteUri;
					html = await response.Content.ReadAsStringAsync();
				}
			}
			catch (TaskCanceledException)
			{
				result = WebNavigationResult.Timeout;
			}
			catch (HttpRequestException)
			{
				result = WebNavigationResult.Failure;
			}
			finally
			{
				Phone.Loading--;
			}
			Phone.Print("navigation", $"{source.Url} -> {url} {result}");
			Url = url;
			Links.Clear();
			foreach (Match link in Regex.Matches(html, "href=\"([^\"]*)\""))
			{
				Links.Add(link.Groups[1].Value);
			}
			((IWebViewController)Element).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
		}
	}
}
