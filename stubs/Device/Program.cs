// The stand-in phone's host: starts the stand-in web server (unless BELVOTRO_SERVER is set), launches the app's
// launcher activity as Android does, then is the phone's screen and touch on the console.
using System;
using System.Linq;
using System.Threading;
using Android.App;
using Stubs;

for (int i = 0; i < args.Length; i++)
{
	if (args[i] == "--deny")
	{
		Phone.Denied.Add(args[++i]);
	}
	else if (args[i] == "--no-camera")
	{
		Phone.HasCamera = false;
	}
}
if (Environment.GetEnvironmentVariable("BELVOTRO_SERVER") == null)
{
	Environment.SetEnvironmentVariable("BELVOTRO_SERVER", WebServer.Start());
}
Console.WriteLine("server: " + Environment.GetEnvironmentVariable("BELVOTRO_SERVER"));

Type launcher = typeof(BelvoTro.App).Assembly.GetTypes()
	.First(type => type.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(activity => activity.MainLauncher));
Phone.Start(launcher);
Phone.WaitFor(() => Phone.Top != null);
Settle();

string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', 2);
	string argument = words.Length > 1 ? words[1] : "";
	try
	{
		switch (words[0])
		{
			case "type":
				string[] entryAndText = argument.Split(' ', 2);
				Phone.Run(() => Phone.Type(entryAndText[0], entryAndText.Length > 1 ? entryAndText[1] : ""));
				break;
			case "tap":
				Phone.Run(() => Phone.Tap(argument));
				break;
			case "link":
				Phone.Run(() => Phone.Link(argument));
				break;
			case "back":
				Phone.Run(Phone.Back);
				break;
			case "answer":
				Phone.Run(() => Phone.Answer(argument));
				break;
			case "camera":
				Phone.SetCamera(argument == "none" ? null : argument);
				break;
			case "pause":
				Phone.Run(Phone.Pause);
				break;
			case "resume":
				Phone.Run(Phone.Resume);
				break;
			case "show":
			case "":
				break;
			case "quit":
				return;
			default:
				Console.WriteLine("commands: type <entry> <text>, tap <button>, link <n|href>, back, answer <button>, camera <file|none>, pause, resume, show, quit");
				continue;
		}
	}
	catch (Exception e)
	{
		Console.WriteLine("error: " + e.Message);
	}
	Settle();
}

// Waits for the web view's loads and what follows them, then prints the screen.
static void Settle()
{
	Thread.Sleep(300);
	for (int i = 0; i < 250 && Phone.Loading > 0; i++)
	{
		Thread.Sleep(100);
	}
	Thread.Sleep(300);
	Console.Write(Phone.Run(Phone.Screen));
}
