/*
 * Exercises the links on the mobile page that the app handles itself: take_photo_mh passes a photo
 * or an error to the page, a docs PDF is saved under the phone's Documents folder and opened, and
 * the back key is handed to the page's script.
 */
using System;
using System.IO;
using BelvoTro.Droid.Renderers;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace BelvoTro.Tests
{
	public class WebJobsTests
	{
		[Fact]
		public void PhotoLinkHandsThePhotoOrAnErrorToThePage()
		{
			Device.StartLoggedIn();
			Phone.SetCamera(Device.Picture("dni.pgm"));
			Phone.Run(() => Phone.Link("take_photo_mh"));
			// With a picture in the camera, the page receives its bytes as base64 through
			// setImage.
			Assert.True(Device.Saw($"js: setImage('{Convert.ToBase64String(File.ReadAllBytes(Device.Picture("dni.pgm")))}')"));

			Phone.SetCamera(null);
			Phone.Run(() => Phone.Link("take_photo_mh"));
			// No picture means a cancelled photo, which the page learns of through errorImage.
			Assert.True(Device.Saw("js: errorImage()"));

			Phone.HasCamera = false;
			Phone.Run(() => Phone.Link("take_photo_mh"));
			// Without a camera the app alerts instead of calling the page.
			Assert.True(Device.Saw("alert: No Camera available: No Camera available [] [OK]"));
		}

		[Fact]
		public void PdfLinkSavesTheFileAndOpensIt()
		{
			Device.StartLoggedIn();
			string saved = Path.Combine(Phone.Storage, "Documents", "guest-rules.pdf");
			Phone.Run(() => Phone.Link("docs/guest-rules.pdf"));
			// The saved file is opened through the app's file provider URI as a PDF.
			Assert.True(Device.Saw("view: content://com.belvotro.app.fileprovider/documents/guest-rules.pdf application/pdf"));
			Assert.Equal(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "docs", "guest-rules.pdf")), File.ReadAllBytes(saved));

			// Showing a file that was never saved must add no event.
			int seen = Phone.Events.Count;
			Phone.Run(() => DependencyService.Get<IFileViewer>().ShowPDFTXTFromLocal("missing.pdf"));
			Phone.Run(() => 0);
			Assert.Equal(seen, Phone.Events.Count);
		}

		[Fact]
		public void BackKeyGoesToTheWebPage()
		{
			Device.StartLoggedIn();
			Phone.Run(Phone.Back);
			Assert.True(Device.Saw("js: onBackKeyDown();"));
			// The back key goes to the page's script and does not leave MainPage.
			Assert.IsType<MainPage>(Phone.Top);
		}
	}
}
