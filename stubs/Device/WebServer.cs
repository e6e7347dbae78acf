// Stand-in for the hotel's web server, on 127.0.0.1: app_auth.aspx checks the credentials against users.txt and
// redirects to the mobile page or to login.aspx; the mobile page links the app's actions and each PDF in docs/.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
	public static class WebServer
	{
		private static readonly string folder = AppContext.BaseDirectory;

		/// <summary>
		/// Starts on a free port and returns the server's address.
		/// </summary>
		public static string Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			var listener = new HttpListener();
			listener.Prefixes.Add(address + "/");
			listener.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext context = listener.GetContext();
					ThreadPool.QueueUserWorkItem(_ => Answer(context));
				}
			}) { IsBackground = true }.Start();
			return address;
		}

		private static void Answer(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			string path = context.Request.Url.AbsolutePath;
			string docs = Path.Combine(folder, "docs");
			if (path == "/app_auth.aspx")
			{
				response.Redirect(IsUser(context.Request.Url.Query) ? "/mobile.aspx" : "/login.aspx");
			}
			else if (path == "/login.aspx")
			{
				Write(response, 200, "<h1>BelvoTro</h1><p>Inicie sesión en la aplicación.</p>");
			}
			else if (path == "/mobile.aspx")
			{
				var links = new StringBuilder("<a href=\"take_photo_mh\">Foto</a><a href=\"scanDni\">Escanear DNI</a>");
				foreach (string pdf in Directory.GetFiles(docs).Select(Path.GetFileName).Order())
				{
					links.Append($"<a href=\"docs/{pdf}\">{pdf}</a>");
				}
				Write(response, 200, links.ToString());
			}
			else if (path.StartsWith("/docs/") && File.Exists(Path.Combine(docs, Path.GetFileName(path))))
			{
				byte[] file = File.ReadAllBytes(Path.Combine(docs, Path.GetFileName(path)));
				response.OutputStream.Write(file, 0, file.Length);
			}
			else
			{
				Write(response, 404, "Not found: " + path);
			}
			response.Close();
		}

		/// <summary>
		/// The query's cr is base64 of "user:password", sent as it is (a '+' stays a '+').
		/// </summary>
		private static bool IsUser(string query)
		{
			string cr = query.Split('?', '&').FirstOrDefault(p => p.StartsWith("cr="));
			try
			{
				string pair = Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(cr.Substring(3))));
				return File.ReadLines(Path.Combine(folder, "users.txt")).Contains(pair);
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static void Write(HttpListenerResponse response, int status, string body)
		{
			byte[] html = Encoding.UTF8.GetBytes("<html><body>" + body + "</body></html>");
			response.StatusCode = status;
			response.ContentType = "text/html; charset=utf-8";
			response.OutputStream.Write(html, 0, html.Length);
		}
	}
}
