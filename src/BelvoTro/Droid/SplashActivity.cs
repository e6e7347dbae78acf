/*
 * Splash activity that waits three seconds in OnCreate, then starts MainActivity. NoHistory keeps
 * it off the back stack, so Back does not return to it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoTro.Droid
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = false, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Simulate a long loading process on app startup
            System.Threading.Thread.Sleep(3000);

            StartActivity(typeof(MainActivity));
        }
    }
}
