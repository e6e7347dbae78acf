/*
 * A WebView subclass with no members of its own.
 */
using Xamarin.Forms;

namespace BelvoTro.Custom
{
	public class WebViewer : WebView
	{
	}
}
