/*
 * Builds a login form with a user field, a password field and a button. A click checks that both
 * fields are filled, base64-encodes the UTF-8 bytes of the user and password joined by a colon,
 * and makes the app's main page a new MainPage built from that string.
 */
using System;
using System.Text;
using Xamarin.Forms;

namespace BelvoTro.Views.Login
{
	public class LoginPage : ContentPage
	{
		private readonly myEntry txtUser = new myEntry { Placeholder = "Usuario" };
		private readonly myEntry txtPassword = new myEntry { Placeholder = "Contraseña", IsPassword = true };

		public LoginPage()
		{
			Button cmdLogin = new Button { Text = "Entrar" };
			cmdLogin.Clicked += cmdLogin_Click;
			Content = new StackLayout { Padding = 20, VerticalOptions = LayoutOptions.Center, Children = { txtUser, txtPassword, cmdLogin } };
		}

		/// <summary>
		/// MainPage sends the credentials to the server as base64 of "user:password".
		/// </summary>
		private async void cmdLogin_Click(object sender, EventArgs e)
		{
			// A null or empty field shows an alert, and the page stays as it is.
			if (string.IsNullOrEmpty(txtUser.Text) || string.IsNullOrEmpty(txtPassword.Text))
			{
				await DisplayAlert("Error", "Ingrese usuario y contraseña", "OK");
				return;
			}
			// For example, user "ana" with password "x1" gives "ana:x1", which encodes to
			// "YW5hOngx".
			string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(txtUser.Text + ":" + txtPassword.Text));
			Application.Current.MainPage = new MainPage(credentials, false);
		}
	}
}
