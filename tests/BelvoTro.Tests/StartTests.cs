/*
 * Checks the launcher's permission requests: granted ones end on the login page, while a camera
 * refused at start, run as a separate Device.dll process, ends that process.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelvoTro.Views.Login;
using Stubs;
using Xunit;

namespace BelvoTro.Tests
{
	public class StartTests
	{
		[Fact]
		public void LauncherAsksPermissionsAndShowsLoginPage()
		{
			// Cleared so the app finds no permission already granted when it starts.
			Phone.Granted.Clear();
			Device.Start();
			Assert.True(Device.Saw("permission: Camera Granted"));
			Assert.True(Device.Saw("permission: Storage Granted"));
			Assert.IsType<LoginPage>(Phone.Top);
		}

		[Fact]
		public void RefusedCameraEndsTheProcess()
		{
			var start = new ProcessStartInfo("dotnet", "Device.dll --deny Camera")
			{
				WorkingDirectory = AppContext.BaseDirectory,
				RedirectStandardInput = true,
				RedirectStandardOutput = true
			};
			using Process device = Process.Start(start);
			// ReadToEnd returns only once the process has closed its output.
			string output = device.StandardOutput.ReadToEnd();
			Assert.True(device.WaitForExit(30000));
			Assert.Contains("permission: Camera Denied", output);
			Assert.Contains("process: killed", output);
			Assert.Equal(9, device.ExitCode);
		}
	}
}
