// The application server stand-in: AppServer.exe PORT DATA_FOLDER. Copies the store in DATA_FOLDER to
// a fresh working folder (DATA_FOLDER itself is never written), registers the two API singletons over
// .NET Remoting (TCP, bound to 127.0.0.1) and serves until Ctrl+C or until stdin closes.
using System;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;

namespace PrivaLia.AppServer
{
	/// <summary>
	/// Starts and stops the server.
	/// </summary>
	public static class Program
	{
		private const string Usage =
			"usage: AppServer.exe PORT DATA_FOLDER\n" +
			"  Serves tcp://127.0.0.1:PORT/AppServerClientAPI and /AppObjectProvider from a copy of the store in\n" +
			"  DATA_FOLDER, made at every start in <temp>/PrivaLiaAppServer-PORT (changes go there; DATA_FOLDER is\n" +
			"  never written). PrivaLia.Application.dll and PrivaLia.Expressions.dll are served from DATA_FOLDER\n" +
			"  itself, with their file dates. Stops on Ctrl+C or when stdin closes.";

		/// <summary>
		/// Runs the server; 0 after a clean stop, 2 on bad arguments, 1 when it cannot start.
		/// </summary>
		public static int Main(string[] args)
		{
			int port;
			if (args.Length != 2 || !int.TryParse(args[0], out port) || port < 1 || port > 65535 || !Directory.Exists(args[1]))
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}

			TcpChannel channel;
			try
			{
				// The port first: a second server on the same port must not touch the first one's store.
				Hashtable properties = new Hashtable();
				properties["name"] = "PrivaLiaAppServer";
				properties["port"] = port;
				properties["bindTo"] = "127.0.0.1";
				BinaryServerFormatterSinkProvider serverSink = new BinaryServerFormatterSinkProvider();
				serverSink.TypeFilterLevel = TypeFilterLevel.Full;
				channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverSink);
				ChannelServices.RegisterChannel(channel, false);
				RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;

				string dataFolder = Path.GetFullPath(args[1]);
				string workFolder = Path.Combine(Path.GetTempPath(), "PrivaLiaAppServer-" + port);
				if (Directory.Exists(workFolder))
					Directory.Delete(workFolder, true);
				CopyStore(dataFolder, workFolder);
				Store store = new Store(workFolder, dataFolder);
				RemotingServices.Marshal(new AppServerClientAPI(store), ConnectionManager.AppServerClientAPIUri, typeof(IAppServerClientAPI));
				RemotingServices.Marshal(new AppObjectProvider(store), ConnectionManager.AppObjectProviderUri, typeof(IAppObjectProvider));

				Console.WriteLine("AppServer: store {0} (copied from {1})", workFolder, dataFolder);
				Console.WriteLine("AppServer: listening on tcp://127.0.0.1:{0}/{1} and /{2}; Ctrl+C or end of input stops it",
					port, ConnectionManager.AppServerClientAPIUri, ConnectionManager.AppObjectProviderUri);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("AppServer: cannot start: {0}: {1}", e.GetType().Name, e.Message);
				return 1;
			}

			ManualResetEvent stop = new ManualResetEvent(false);
			if (!StopOnSignals(stop))
			{
				Console.CancelKeyPress += (sender, e) =>
				{
					e.Cancel = true;
					stop.Set();
				};
			}
			Thread input = new Thread(() =>
			{
				using (StreamReader reader = new StreamReader(Console.OpenStandardInput()))
				{
					while (reader.ReadLine() != null)
					{
					}
				}
				stop.Set();
			});
			input.IsBackground = true;
			input.Start();

			stop.WaitOne();
			ChannelServices.UnregisterChannel(channel);
			Console.WriteLine("AppServer: stopped");
			return 0;
		}

		/// <summary>
		/// Under Mono, sets stop on SIGINT (Ctrl+C) and SIGTERM through Mono.Posix's UnixSignal (a
		/// WaitHandle), which leaves the terminal alone; false when Mono.Posix is not there.
		/// </summary>
		private static bool StopOnSignals(ManualResetEvent stop)
		{
			Type signalType = Type.GetType("Mono.Unix.UnixSignal, Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", false);
			if (signalType == null)
				return false;
			Type signum = signalType.Assembly.GetType("Mono.Unix.Native.Signum", true);
			foreach (string name in new[] { "SIGINT", "SIGTERM" })
			{
				WaitHandle signal = (WaitHandle)Activator.CreateInstance(signalType, Enum.Parse(signum, name));
				Thread watcher = new Thread(() =>
				{
					signal.WaitOne();
					stop.Set();
				});
				watcher.IsBackground = true;
				watcher.Start();
			}
			return true;
		}

		/// <summary>
		/// Copies the store (every file but assemblies) with the files' dates.
		/// </summary>
		private static void CopyStore(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				string extension = Path.GetExtension(file).ToLowerInvariant();
				if (extension == ".dll" || extension == ".pdb")
					continue;
				string target = Path.Combine(to, Path.GetFileName(file));
				File.Copy(file, target);
				File.SetLastWriteTimeUtc(target, File.GetLastWriteTimeUtc(file));
			}
			foreach (string directory in Directory.GetDirectories(from))
				CopyStore(directory, Path.Combine(to, Path.GetFileName(directory)));
		}
	}
}
