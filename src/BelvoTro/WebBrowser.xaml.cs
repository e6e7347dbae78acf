/*
 * Shows a web view opened at the configured server's app_auth.aspx page; the navigation handlers
 * and StoreLoginInfo return without doing anything.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelvoTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebBrowser : ContentPage
    {
        public WebBrowser()
        {
            InitializeComponent();

            Config config = new Config();
            // Server is joined to the path unchanged, so a trailing slash on Server yields a
            // double slash.
            wv.Source = config.Server + "/app_auth.aspx";
        }

        async void OnContentLoaded(object sender, EventArgs e)
        {
            return;
        }

        async void OnNavigationStarted(object sender, EventArgs e)
        {
            return;
        }

        async void OnNavigationCompleted(object sender, EventArgs e)
        {
            return;
        }
        async void StoreLoginInfo()
        {
            return;
        }

    }
}
