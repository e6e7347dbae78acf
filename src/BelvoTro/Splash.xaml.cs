/*
 * Plays the startup sequence: after half a second the logo fades in, then the legal text, the
 * spinner starts, and four seconds later the login page replaces the main page.
 */
using BelvoTro.Views.Login;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Splash : ContentPage
    {
        public Splash()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns while the sequence runs.
            AnimateSplash();
        }

        private async Task AnimateSplash()
        {
            //Logo
            await Task.Delay(500);
            await imgLogo.FadeTo(1, 1000);

            //Legal
            await lyLegal.FadeTo(1, 800);

            //Spinner
            spinner.IsRunning = true;

            await Task.Delay(4000);

            //Acceso
            Application.Current.MainPage = new LoginPage();
        }
    }
}
