using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace PrivaLia.AppClient.Tests.Support
{
	/// <summary>
	/// Runs the server stand-in (AppServer.exe) on a free port over a fresh copy of the sample data.
	/// </summary>
	public sealed class AppServerProcess : IDisposable
	{
		private readonly Process process;

		private AppServerProcess(int port, string dataFolder)
		{
			Port = port;
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppServer.exe");
			process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", exe, port, dataFolder))
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true
			});
			string line;
			while ((line = process.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
			{
			}
			if (line == null)
			{
				throw new InvalidOperationException("The server stand-in did not start.");
			}
			// The rest of the server's log is read and dropped, so that its output pipe never fills.
			new System.Threading.Thread(() => process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
		}

		/// <summary>The port the server listens on (127.0.0.1).</summary>
		public int Port { get; private set; }

		/// <summary>The server's working copy of the sample data, where its changes are written.</summary>
		public string StoreFolder
		{
			get { return Path.Combine(Path.GetTempPath(), "PrivaLiaAppServer-" + Port); }
		}

		/// <summary>Starts a server over the sample data shipped in stubs/AppServer/SampleData.</summary>
		public static AppServerProcess Start()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return new AppServerProcess(port, SampleDataFolder);
		}

		/// <summary>Starts a server on the port over the data folder.</summary>
		public static AppServerProcess Start(int port, string dataFolder)
		{
			return new AppServerProcess(port, dataFolder);
		}

		/// <summary>The sample data folder of the server stand-in in this checkout.</summary>
		public static string SampleDataFolder
		{
			get
			{
				string dir = AppDomain.CurrentDomain.BaseDirectory;
				while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs", "AppServer", "SampleData")))
				{
					dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
				}
				return Path.Combine(dir, "stubs", "AppServer", "SampleData");
			}
		}

		public void Dispose()
		{
			// Closing standard input stops the server.
			process.StandardInput.Close();
			if (!process.WaitForExit(10000))
			{
				process.Kill();
			}
		}
	}
}
