/*
 * Lays a half-transparent black backdrop and a centred spinner over a caller's AbsoluteLayout:
 * ShowLoading adds both as children and DestroyLoading stops and removes them, reusing the same
 * two views each time.
 */
using Xamarin.Forms;

namespace BelvoTro.Controls
{
	/// <summary>
	/// A dimmed backdrop with a running spinner over the layout's content, like MainPage's loader.
	/// </summary>
	public class Loader
	{
		private readonly AbsoluteLayout layout;
		private readonly AbsoluteLayout backDrop = new AbsoluteLayout { BackgroundColor = Color.FromHex("#80000000") };
		private readonly ActivityIndicator spinner = new ActivityIndicator();

		public Loader(ref AbsoluteLayout _layout)
		{
			layout = _layout;
		}

		public void ShowLoading()
		{
			spinner.IsRunning = true;
			layout.Children.Add(backDrop, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
			// Only the position is proportional, so the spinner stays 100 by 100 units and is
			// centred on the layout.
			layout.Children.Add(spinner, new Rectangle(0.5, 0.5, 100, 100), AbsoluteLayoutFlags.PositionProportional);
		}

		public void DestroyLoading()
		{
			spinner.IsRunning = false;
			layout.Children.Remove(spinner);
			layout.Children.Remove(backDrop);
		}
	}
}
