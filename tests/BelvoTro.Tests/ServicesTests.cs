using System.IO;
using BelvoTro.DependencyServices.Interfaces;
using BelvoTro.Helpers.HttpRequests;
using Stubs;
using Xamarin.Forms;
using Xunit;

namespace BelvoTro.Tests
{
	public class ServicesTests
	{
		[Fact]
		public void SendRequestReturnsStatusAndBody()
		{
			GenericResponse page = RequestHelper.SendRequest(Device.Server + "/login.aspx", "GET", "", "text/html");
			Assert.Equal(200, page.StatusCode);
			Assert.Contains("Inicie sesión", page.Response);

			// The server answers 404 for a file that is not in docs/, whatever the method or body.
			GenericResponse missing = RequestHelper.SendRequest(Device.Server + "/docs/none.pdf", "POST", "x=1", "text/plain");
			Assert.Equal(404, missing.StatusCode);
			Assert.Contains("Not found: /docs/none.pdf", missing.Response);

			// With nothing listening on port 1, SendRequest reports StatusCode -1 instead of
			// throwing.
			Assert.Equal(-1, RequestHelper.SendRequest("http://127.0.0.1:1/", "GET", "", "text/html").StatusCode);
		}

		[Fact]
		public void CustomCameraServiceReturnsThePictureOrNothing()
		{
			Device.Start();
			Phone.SetCamera(Device.Picture("dni.pgm"));
			// Only the call runs inside Phone.Run; the returned task is awaited outside it through
			// Result.
			MemoryStream photo = Phone.Run(() => DependencyService.Get<ICustomCameraService>().TakePhoto()).Result;
			Assert.Equal(File.ReadAllBytes(Device.Picture("dni.pgm")), photo.ToArray());

			Phone.SetCamera(null);
			// With no picture the media stub gives no file, and the service then returns an empty
			// stream.
			Assert.Equal(0, Phone.Run(() => DependencyService.Get<ICustomCameraService>().TakePhoto()).Result.Length);
		}
	}
}
