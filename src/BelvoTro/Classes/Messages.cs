using Xamarin.Forms;

namespace BelvoTro.Classes
{
	/// <summary>
	/// Messages for the web application that runs in this web view.
	/// </summary>
	public class Messages
	{
		private readonly WebView wv;

		public Messages(WebView web)
		{
			wv = web;
		}
	}
}
