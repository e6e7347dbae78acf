// Stand-in for the phone itself: its main thread, screen and touch, alerts, camera, permissions and storage.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Activity = Android.App.Activity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Stubs
{
	public static class Phone
	{
		private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		private static readonly List<AlertArguments> alerts = new List<AlertArguments>();
		private static Navigation screen = new Navigation();
		private static Application application;
		private static Activity activity;

		public static readonly Thread MainThread = new Thread(Loop) { IsBackground = true, Name = "main" };
		public static readonly List<string> Events = new List<string>();
		public static readonly Dictionary<Element, IVisualElementRenderer> Renderers = new Dictionary<Element, IVisualElementRenderer>();
		public static readonly HashSet<string> Granted = new HashSet<string>();
		public static readonly HashSet<string> Denied = new HashSet<string>();
		public static readonly string Storage = Path.Combine(Path.GetTempPath(), "belvotro-phone-" + Environment.ProcessId);
		public static bool HasCamera = true;
		public static string Camera { get; private set; }
		public static int Loading;
		public static bool Paused { get; private set; }
		public static event Action CameraChanged;

		static Phone()
		{
			MainThread.Start();
		}

		private static void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new MainContext());
			foreach (Action action in queue.GetConsumingEnumerable())
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					// An exception from a posted action is only printed, and the loop goes on with
					// the next action, whereas an unhandled exception on Android's main thread
					// ends the app.
					Print("error", e.ToString());
				}
			}
		}

		public static void Post(Action action) => queue.Add(action);

		/// <summary>
		/// Runs on the main thread and waits for the result.
		/// </summary>
		public static T Run<T>(Func<T> function)
		{
			var result = new TaskCompletionSource<T>();
			Post(() =>
			{
				try
				{
					result.SetResult(function());
				}
				catch (Exception e)
				{
					result.SetException(e);
				}
			});
			return result.Task.GetAwaiter().GetResult();
		}

		public static void Run(Action action) => Run(() => { action(); return 0; });

		/// <summary>
		/// Waits, at most the given time, until the condition holds on the main thread.
		/// </summary>
		public static bool WaitFor(Func<bool> condition, int seconds = 15)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!Run(condition))
			{
				if (DateTime.Now > end)
				{
					return false;
				}
				Thread.Sleep(50);
			}
			return true;
		}

		public static void Print(string kind, string text)
		{
			lock (Events)
			{
				Events.Add(kind + ": " + text);
			}
			Console.WriteLine(kind + ": " + text);
		}

		/// <summary>
		/// Starts an activity on the main thread, as Android does.
		/// </summary>
		public static void Start(Type activityType)
		{
			Post(() =>
			{
				activity = (Activity)Activator.CreateInstance(activityType);
				activity.Create();
			});
		}

		public static Page Top => screen.ModalStack.Count > 0 ? screen.ModalStack[screen.ModalStack.Count - 1] : application?.MainPage;

		internal static void Load(Application app)
		{
			application = app;
			alerts.Clear();
			screen = new Navigation();
			app.NavigationProxy.Inner = screen;
			app.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == nameof(Application.MainPage) && app == application)
				{
					Show(app.MainPage);
				}
			};
			Show(app.MainPage);
		}

		/// <summary>
		/// Makes the renderers of the page's elements, enables the page and sends Appearing.
		/// </summary>
		private static void Show(Page page)
		{
			Render(page);
			page.IsPlatformEnabled = true;
			page.SendAppearing();
		}

		private static void Render(Element element)
		{
			Type rendererType = Registrar.Registered.GetHandlerType(element.GetType());
			if (rendererType != null && !Renderers.ContainsKey(element))
			{
				var renderer = (IVisualElementRenderer)Activator.CreateInstance(rendererType, activity);
				Renderers[element] = renderer;
				renderer.SetElement((VisualElement)element);
			}
			foreach (Element child in ((IElementController)element).LogicalChildren)
			{
				Render(child);
			}
		}

		internal static void Alert(AlertArguments alert)
		{
			alerts.Add(alert);
			Print("alert", Describe(alert));
		}

		private static string Describe(AlertArguments alert) => $"{alert.Title}: {alert.Message} [{alert.Accept}] [{alert.Cancel}]";

		private static IEnumerable<Element> Elements(Element element)
		{
			if (element is VisualElement visual && !visual.IsVisible)
			{
				yield break;
			}
			yield return element;
			foreach (Element child in ((IElementController)element).LogicalChildren)
			{
				foreach (Element descendant in Elements(child))
				{
					yield return descendant;
				}
			}
		}

		/// <summary>
		/// The top page's entry or button with this text, placeholder or x:Name.
		/// </summary>
		private static T Find<T>(string name) where T : Element
		{
			return Elements(Top).OfType<T>().FirstOrDefault(e => (e as Button)?.Text == name || (e as Entry)?.Placeholder == name || (e as Entry)?.Text == name)
				?? Top.FindByName<object>(name) as T
				?? throw new ArgumentException("No such " + typeof(T).Name.ToLower() + ": " + name);
		}

		public static string Screen()
		{
			var text = new StringBuilder("== " + Top.GetType().Name + "\n");
			foreach (Element element in Elements(Top))
			{
				switch (element)
				{
					case Label label:
						text.AppendLine("label: " + label.Text);
						break;
					case Entry entry:
						text.AppendLine($"entry: {entry.Placeholder} = {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}");
						break;
					case Button button:
						text.AppendLine("button: " + button.Text);
						break;
					case ActivityIndicator spinner when spinner.IsRunning:
						text.AppendLine("loading...");
						break;
					case WebView web when Renderers.TryGetValue(web, out var renderer):
						var browser = (WebViewRenderer)renderer;
						text.AppendLine("web: " + browser.Url);
						for (int i = 0; i < browser.Links.Count; i++)
						{
							text.AppendLine($"  link {i + 1}: {browser.Links[i]}");
						}
						break;
				}
			}
			foreach (AlertArguments alert in alerts)
			{
				text.AppendLine("alert: " + Describe(alert));
			}
			return text.ToString();
		}

		public static void Type(string entry, string text) => Find<Entry>(entry).Text = text;

		public static void Tap(string button) => ((IButtonController)Find<Button>(button)).SendClicked();

		/// <summary>
		/// Taps a link of the top page's web view, by its number on the screen or its href.
		/// </summary>
		public static void Link(string link)
		{
			var browser = (WebViewRenderer)Elements(Top).OfType<WebView>().Select(web => Renderers[web]).First();
			browser.Tap(int.TryParse(link, out int number) ? browser.Links[number - 1] : link);
		}

		public static void Answer(string button)
		{
			AlertArguments alert = alerts.FirstOrDefault(a => a.Accept == button || a.Cancel == button) ?? throw new ArgumentException("No alert with " + button);
			alerts.Remove(alert);
			alert.SetResult(button == alert.Accept);
		}

		public static void Back() => activity.OnBackPressed();

		/// <summary>
		/// Names the picture file the camera sees; null: nothing, so the user cancels.
		/// </summary>
		public static void SetCamera(string picture)
		{
			Camera = picture == null ? null : Path.GetFullPath(picture);
			CameraChanged?.Invoke();
		}

		/// <summary>
		/// Pausing releases the camera, as a phone does; resuming gives it back.
		/// </summary>
		public static void Pause()
		{
			Paused = true;
			activity.Pause();
		}

		public static void Resume()
		{
			Paused = false;
			activity.Resume();
			CameraChanged?.Invoke();
		}

		private class MainContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback callback, object state) => Phone.Post(() => callback(state));
		}

		/// <summary>
		/// The phone's modal pages; the app pushes no pages on a navigation stack.
		/// </summary>
		private class Navigation : INavigation
		{
			private readonly List<Page> modals = new List<Page>();

			public IReadOnlyList<Page> ModalStack => modals;
			/// <summary>
			/// The navigation stack is the same list as the modal stack in this stub, while
			/// Xamarin.Forms keeps the two stacks apart.
			/// </summary>
			public IReadOnlyList<Page> NavigationStack => modals;

			public Task PushModalAsync(Page modal) => PushModalAsync(modal, true);

			public Task PushModalAsync(Page modal, bool animated)
			{
				Page covered = Top;
				modals.Add(modal);
				covered.SendDisappearing();
				Show(modal);
				return Task.CompletedTask;
			}

			public Task<Page> PopModalAsync() => PopModalAsync(true);

			public Task<Page> PopModalAsync(bool animated)
			{
				Page modal = modals[modals.Count - 1];
				modals.Remove(modal);
				modal.SendDisappearing();
				Top.SendAppearing();
				return Task.FromResult(modal);
			}

			/// <summary>
			/// Stack navigation throws NotSupportedException here, where Xamarin.Forms pushes, pops
			/// and inserts pages.
			/// </summary>
			public void InsertPageBefore(Page page, Page before) => throw new NotSupportedException();
			public Task<Page> PopAsync() => throw new NotSupportedException();
			public Task<Page> PopAsync(bool animated) => throw new NotSupportedException();
			public Task PopToRootAsync() => throw new NotSupportedException();
			public Task PopToRootAsync(bool animated) => throw new NotSupportedException();
			public Task PushAsync(Page page) => throw new NotSupportedException();
			public Task PushAsync(Page page, bool animated) => throw new NotSupportedException();
			public void RemovePage(Page page) => throw new NotSupportedException();
		}

		private class Ticker : Xamarin.Forms.Internals.Ticker
		{
			private Timer timer;

			protected override void EnableTimer() => timer = new Timer(_ => Post(() => SendSignals(-1)), null, 16, 16);

			protected override void DisableTimer() => timer?.Dispose();
		}

		internal class PlatformServices : IPlatformServices
		{
			public bool IsInvokeRequired => Thread.CurrentThread != MainThread;
			/// <summary>
			/// The theme is always Light here, whereas Xamarin's Android services follow the
			/// phone's dark mode setting.
			/// </summary>
			public OSAppTheme RequestedTheme => OSAppTheme.Light;
			public string RuntimePlatform => Device.Android;

			public void BeginInvokeOnMainThread(Action action) => Post(action);
			public Xamarin.Forms.Internals.Ticker CreateTicker() => new Ticker();
			public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
			public string GetHash(string input) => GetMD5Hash(input);
			public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
			/// <summary>
			/// Every named size is 14 here, while Xamarin's Android services give a different size
			/// for each NamedSize.
			/// </summary>
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
			public Color GetNamedColor(string name) => Color.Default;
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
			/// <summary>
			/// This throws NotSupportedException here, where Xamarin's Android services return the
			/// app's isolated storage.
			/// </summary>
			public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
			/// <summary>
			/// The URI is only printed here, whereas Xamarin on Android opens it with a view
			/// activity.
			/// </summary>
			public void OpenUriAction(Uri uri) => Print("view", uri.AbsoluteUri);
			public void QuitApplication() => Environment.Exit(0);
			/// <summary>
			/// Every view measures 100 by 40 here, whatever the constraints, while Xamarin measures
			/// the native view.
			/// </summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 40));

			public void StartTimer(TimeSpan interval, Func<bool> callback)
			{
				Timer timer = null;
				timer = new Timer(_ => Post(() =>
				{
					if (!callback())
					{
						timer.Dispose();
					}
				}), null, interval, interval);
			}
		}
	}
}
