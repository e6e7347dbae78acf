/*
 * Sets up the application and shows the login page. The constructor loads the XAML, starts the
 * permission checks without waiting for them, creates the language store and shows the login page.
 * When the app resumes, a QR scan page on top of the modal stack gets its scanner started again.
 * Camera and storage permissions are each requested once, and the process is ended if either is
 * still refused.
 */
using System;
using System.Linq;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelvoTro;

public partial class App : Application
{
	public Stores.LanguageStore LanguageStore;

	public App()
	{
		this.InitializeComponent();
		// The permission flow runs on its own, so the language store and login page are set up
		// while the permission prompts may still be open.
		this.requestPermissions();
		this.LanguageStore = new Stores.LanguageStore();
		base.MainPage = new Views.Login.LoginPage();
	}

	protected override void OnStart()
	{
	}

	protected override void OnSleep()
	{
	}

	protected override void OnResume()
	{
		try
		{
			// Only the topmost modal page is checked. On an empty stack LastOrDefault gives null,
			// and the type test then fails without doing anything.
			Page page = Xamarin.Forms.Application.Current.MainPage.Navigation.ModalStack.LastOrDefault();
			if (page is QrScanPage qrScanPage)
			{
				qrScanPage.InitScanner();
			}
		}
		catch (Exception ex)
		{
			// Any exception here is only written to the console, so resuming goes on without
			// stopping the app.
			Console.WriteLine(ex.ToString());
		}
	}

	private async void requestPermissions()
	{
		PermissionStatus isCameraAllowed = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
		// Storage status is read before any camera prompt. Its value therefore reflects the state
		// at launch, not after the camera request.
		PermissionStatus isStorageAllowed = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

		if (isCameraAllowed != PermissionStatus.Granted)
		{
			await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
			isCameraAllowed = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
			if (isCameraAllowed != PermissionStatus.Granted)
			{
				MhSystem.TerminateProcess();
			}
		}

		if (isStorageAllowed != PermissionStatus.Granted)
		{
			await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
			isStorageAllowed = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
			if (isStorageAllowed != PermissionStatus.Granted)
			{
				MhSystem.TerminateProcess();
			}
		}
	}
}
