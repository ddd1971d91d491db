using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// Starts the server stand-in on a chosen port, over the sample data or a copy of it with texts of its files
	/// replaced, and a desktop logged in to it.
	/// </summary>
	public static class CustomServer
	{
		/// <summary>A free port on 127.0.0.1.</summary>
		public static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>Starts the server; each edit is three strings: a file of the sample data, a text in it, its replacement.</summary>
		public static AppServerProcess Start(int port, params string[] edits)
		{
			string folder = AppServerProcess.SampleDataFolder;
			if (edits.Length > 0)
			{
				folder = Path.Combine(Path.GetTempPath(), "PrivaLiaSampleData-" + port);
				foreach (string file in Directory.GetFiles(AppServerProcess.SampleDataFolder, "*", SearchOption.AllDirectories))
				{
					string copy = folder + file.Substring(AppServerProcess.SampleDataFolder.Length);
					Directory.CreateDirectory(Path.GetDirectoryName(copy));
					File.Copy(file, copy, true);
				}
				for (int i = 0; i < edits.Length; i += 3)
				{
					string file = Path.Combine(folder, edits[i]);
					File.WriteAllText(file, File.ReadAllText(file).Replace(edits[i + 1], edits[i + 2]));
				}
			}
			return AppServerProcess.Start(port, folder);
		}

		/// <summary>Starts a desktop on a fresh machine against the server on the port and logs in as the sample user.</summary>
		public static Desktop StartDesktop(int port)
		{
			Desktop.ResetMachineState();
			Desktop desktop = Desktop.Start("/host:127.0.0.1", "/port:" + port, "/firstuse");
			Session.LogIn(desktop, "demo", "Demo2026!");
			desktop.WaitFor(a => Find.Form<MainForm>() != null && Find.Form<MainForm>().Visible, timeoutMs: 60000);
			return desktop;
		}
	}
}
