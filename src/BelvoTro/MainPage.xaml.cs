using BelvoTro.Classes;
using BelvoTro.Classes.QrScan;
using BelvoTro.Custom;
using BelvoTro.Views.Login;
using BelvoTro.Views.Qr;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoTro;

public partial class MainPage : ContentPage
{
	private Messages message;
	private bool Busy;
	public GuestInfo GuestInformation;

	public string currentURL { get; set; }
	
	Documents documents = new Documents();
	Config cfg = new Config();

    private bool FirstTime = true;
	public MainPage(string Base64Credentials, bool _HouseKeeping)
    {
        InitializeComponent();

        // Reads the height of the page still shown while this one is being built, so
        // Application.Current.MainPage must not be null here.
        wvMain.HeightRequest = Application.Current.MainPage.Height;
        wvMain.Source = $"{cfg.Server}/app_auth.aspx?cr=" + Base64Credentials;

		DevHelper.WriteLog($"Source URL {wvMain.Source}");

        wvMain.Navigated += OnNavigated;
        wvMain.Navigating += OnNavigating;
		
		// ToggleLoader flips the loader. showWebView flips it back only on the first "mobile"
		// page, so these two calls must stay paired.
		ToggleLoader();

        // Create message
        message = new Messages(wvMain);
    }

	/// <summary>
	/// The checks below are not exclusive. One navigation can match several of them, and each
	/// replaces MainPage.
	/// </summary>
	void OnNavigated(object sender, WebNavigatedEventArgs e)
	{
		DevHelper.WriteLog($"OnNavigated | URL: {e.Url} | Result: {e.Result} | Source: {e.Source} ");

		// collect current URL on right scope
		currentURL = e.Url;
		
		// on connection error due to server come offline
		if (e.Result == WebNavigationResult.Timeout)
        {
			// hide webview to avoid leave default msgbox on screen
			wvMain.IsVisible = false;
			// hide loader
			ToggleLoader();

			// send user to login screen
			DisplayAlert("Error", "There was a connection error while trying to load the application", "Dismiss");
			Application.Current.MainPage = new LoginPage();
		}

		// token errors ( currently all of them )
		if (e.Result == WebNavigationResult.Cancel || e.Result == WebNavigationResult.Failure)
		{
			wvMain.IsVisible = false;
			// send user to login screen
			Application.Current.MainPage = new LoginPage();
		}

		// Substring match anywhere in the URL, including its query string.
		if (currentURL.Contains("login"))
		{
			wvMain.IsVisible = false;
			// redirect user to login view
			Application.Current.MainPage = new LoginPage();
		}

		if (currentURL.Contains("mobile"))
		{
			DevHelper.WriteLog("Mobile = Showing Web View");
            showWebView();

            // Cleared so later "mobile" navigations do not toggle the loader again.
            FirstTime = false;
		}
    }

    /// <summary>
    /// async void: the handler returns to the WebView at its first await, so e.Cancel must be set
    /// before any await to take effect.
    /// </summary>
    public async void OnNavigating(object sender, WebNavigatingEventArgs e)
    {

		DevHelper.WriteLog($"OnNavigating | URL: {e.Url} | Cancel: {e.Cancel} | Source: {e.Source} ");

		// On cam action detected
		if (e.Url.Contains("take_photo_mh"))
        {
			e.Cancel = true;
			// A request that arrives while a photo or QR flow is running is cancelled and dropped,
			// not queued.
			if (! Busy ) {
        		Busy = true ;
        		await TakePhotoAsync();
        		Busy = false;
			}
        }

		// On QR scan detected
        if (e.Url.Contains("scanDni"))
		{
			e.Cancel = true;

			if (! Busy ) {
				Busy = true;
				await Navigation.PushModalAsync(new QrWelcome(ref GuestInformation, ref wvMain));
				Busy = false;
			}


		}
		
		// if url is a PDF and not busy
        if (e.Url.ToLower().EndsWith(".pdf") && !documents.isBusyDownloading)
        {
			// cancel web navigation
            e.Cancel = true;
            // save and load a PDF
			documents.DownloadPdfFile(e.Url, wvMain);
		}
    }

    private void RedirectWebView(string url)
    {
        wvMain = new WebViewer { WidthRequest = App.Current.MainPage.Width, HeightRequest = App.Current.MainPage.Height, Source = url };

    }

    private void showWebView()
	{
        if (FirstTime)
        {
            ToggleLoader();

        }
    }

	/// <summary>
	/// Backdrop visibility decides the state; the three controls always switch together.
	/// </summary>
	private void ToggleLoader()
	{
		if (Loader_BackDrop.IsVisible) {
			Loader_BackDrop.IsVisible = false;
			Loader_Container.IsVisible = false;
            Loader_Spinner.IsRunning = false;
		} else {
			Loader_BackDrop.IsVisible = true;
			Loader_Container.IsVisible = true;
            Loader_Spinner.IsRunning = true;
		}
    }

	private async Task TakePhotoAsync()
	{
		MediaFile photo = null;

        await CrossMedia.Current.Initialize();
        if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
        {
			// Use eval in order to set the id_docs_uploaded INPUT[id=id_image]value option to her original state
            wvMain.Eval("errorImage()");

            await DisplayAlert("No Camera available", "No Camera available", "OK");
            return;
        }


		// A failure is only logged. photo then stays null and the page receives errorImage().
		try
		{
       	 	photo = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
       		{
				PhotoSize = PhotoSize.Large,      //Small = 25% - Medium = 50% - Large = 75%
				CompressionQuality = 60,          //Quality of the image
				SaveToAlbum = false,
				DefaultCamera=CameraDevice.Rear   // We decided to work only with Rear cameras due to resolution
									              // level on front cameras are usually poor
			});
		}
		catch (Exception ex)
		{
            Console.WriteLine("GGGG " + ex.Message);
		}


		if (photo != null)
        {
            byte[] imgBytes =null;

            using (photo)
            using (Stream stream = photo.GetStream())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                imgBytes = ms.ToArray();
            }

            // Base64 output never contains a quote, so the single-quoted JS literal stays intact.
            // Every 3 bytes become 4 characters, so a 3 MB photo becomes about 4 MB of script.
            wvMain.Eval("setImage('"+ Convert.ToBase64String(imgBytes)  + "')");

		}
        else
        {
            // Use eval in order to set the id_docs_uploaded INPUT[id=id_image]value option to her original state
            wvMain.Eval("errorImage()");
		}


    }

    protected override bool OnBackButtonPressed()
    {
         wvMain.Eval("onBackKeyDown();");
        // Returning true suppresses the default back navigation and leaves it to the page's
        // onBackKeyDown.
        return true;
    } 
}
