using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The client end of the .NET Remoting conversation with the application server: finds a server
	/// among the configured hosts and ports, holds the remote API objects, the session token and the
	/// connection state, and tells listeners when that state changes.
	/// </summary>
	public class ConnectionManager
	{
		/// <summary>
		/// The object URI the server registers its IAppServerClientAPI singleton under.
		/// </summary>
		public const string AppServerClientAPIUri = "AppServerClientAPI";

		/// <summary>
		/// The object URI the server registers its IAppObjectProvider singleton under.
		/// </summary>
		public const string AppObjectProviderUri = "AppObjectProvider";

		private const int MonitorInterval = 3000;

		private static readonly object channelLock = new object();
		private static IChannel clientChannel;

		private readonly object stateLock = new object();
		private readonly Collection<string> hostNames = new Collection<string>();
		private readonly Collection<int> ports = new Collection<int>();
		private string hostName = string.Empty;
		private int port;
		private ConnectionState connectionState = ConnectionState.Disconnected;
		private IAppServerClientAPI appServerClientAPI;
		private IAppObjectProvider appObjectProviderAPI;
		private SessionToken securityToken;
		private System.Threading.Timer monitor;
		private bool offline;

		/// <summary>
		/// Raised (on the calling thread) when the connection state changes, and by UpdateStateForListeners.
		/// </summary>
		public event ConnectionStateChangedEventHandler ConnectionStateChangedEvent;

		#region Properties

		/// <summary>
		/// The host of the server in use (the first configured one until a server answers).
		/// </summary>
		public string HostName
		{
			get { return hostName; }
		}

		/// <summary>
		/// The port of the server in use.
		/// </summary>
		public int Port
		{
			get { return port; }
		}

		/// <summary>
		/// The state of the connection.
		/// </summary>
		public ConnectionState ConnectionState
		{
			get { return connectionState; }
		}

		/// <summary>
		/// True while the server answers.
		/// </summary>
		public bool Connected
		{
			get { return connectionState == ConnectionState.Ready; }
		}

		/// <summary>
		/// True while the server answers.
		/// </summary>
		public bool IsOnLine
		{
			get { return Connected; }
		}

		/// <summary>
		/// Simulates a slow connection: while true, every call to the server first waits a second.
		/// </summary>
		public bool SlowSimulation { get; set; }

		/// <summary>
		/// True while the user works offline: the state stays Disconnected until the user goes back
		/// online.
		/// </summary>
		public bool Offline
		{
			get { return offline; }
			set
			{
				offline = value;
				if (offline)
					SetState(ConnectionState.Disconnected);
				else
					CheckConnected();
			}
		}

		/// <summary>
		/// Whether the server says it is activated (false when it cannot be asked).
		/// </summary>
		public bool IsAppServerActivated
		{
			get
			{
				if (!Connected)
					return false;

				try
				{
					SetCallContext();
					return appServerClientAPI.IsAppServerActivated();
				}
				catch (Exception e)
				{
					HandleCallFailure(e);
					return false;
				}
			}
		}

		/// <summary>
		/// The remote application server API (a transparent proxy; null before Initialize).
		/// </summary>
		public IAppServerClientAPI AppServerClientAPI
		{
			get { return appServerClientAPI; }
		}

		/// <summary>
		/// The remote application object provider (a transparent proxy; null before Initialize).
		/// </summary>
		public IAppObjectProvider AppObjectProviderAPI
		{
			get { return appObjectProviderAPI; }
		}

		/// <summary>
		/// The token of the logged-on session, or null.
		/// </summary>
		public SessionToken SecurityToken
		{
			get { return securityToken; }
			internal set
			{
				securityToken = value;
				SetCallContext();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Registers the client TCP channel (once per process), then (with connect) tries the hosts
		/// and ports in order and keeps the first server that answers. When none answers, or without
		/// connect, the first one is kept and the state is Disconnected. Hosts and ports are paired by
		/// position.
		/// </summary>
		internal void Initialize(Collection<string> hosts, Collection<int> hostPorts, bool connect)
		{
			if (hosts == null || hostPorts == null || hosts.Count == 0 || hostPorts.Count == 0)
				throw new ArgumentException("At least one host and one port are needed to reach the application server.");

			RegisterChannel();
			if (monitor == null)
				monitor = new System.Threading.Timer(OnMonitor, null, MonitorInterval, System.Threading.Timeout.Infinite);

			hostNames.Clear();
			ports.Clear();
			int count = Math.Min(hosts.Count, hostPorts.Count);
			for (int i = 0; i < count; i++)
			{
				hostNames.Add(hosts[i]);
				ports.Add(hostPorts[i]);
			}

			for (int i = 0; connect && i < hostNames.Count; i++)
			{
				Connect(hostNames[i], ports[i]);
				if (Ping())
				{
					SetState(ConnectionState.Ready);
					return;
				}
			}

			Connect(hostNames[0], ports[0]);
			SetState(ConnectionState.Disconnected);
		}

		/// <summary>
		/// Raises ConnectionStateChangedEvent with the current state as both old and new state, so
		/// that listeners show it.
		/// </summary>
		public void UpdateStateForListeners()
		{
			ConnectionStateChangedEventHandler handler = ConnectionStateChangedEvent;
			if (handler != null)
				handler(connectionState, connectionState);
		}

		/// <summary>
		/// Asks the server whether it answers and updates the state; when the server in use does not
		/// answer, the other configured servers are tried. False while the user works offline.
		/// </summary>
		public bool CheckConnected()
		{
			if (appServerClientAPI == null || offline)
				return false;

			if (Ping())
			{
				SetState(ConnectionState.Ready);
				return true;
			}

			for (int i = 0; i < hostNames.Count; i++)
			{
				if (hostNames[i] == hostName && ports[i] == port)
					continue;

				Connect(hostNames[i], ports[i]);
				if (Ping())
				{
					SetState(ConnectionState.Ready);
					return true;
				}
			}

			SetState(ConnectionState.Disconnected);
			return false;
		}

		/// <summary>
		/// Renews the session token when it has expired. Call before SetCallContext.
		/// </summary>
		public void ValidateSecurityToken()
		{
			if (securityToken == null || securityToken.Expires > DateTime.UtcNow)
				return;

			SetCallContext();
			try
			{
				SessionToken renewed = appServerClientAPI.RenewSecurityToken();
				if (renewed == null)
					throw new PrivaLiaException("The application server did not renew the session of " + securityToken.UserName + ".");
				SecurityToken = renewed;
			}
			catch (Exception e)
			{
				HandleCallFailure(e);
				throw;
			}
		}

		/// <summary>
		/// Puts the CVCallContext (user, environment, session token) in the logical call context of
		/// the current thread, so that it goes with the next remoting calls.
		/// </summary>
		public void SetCallContext()
		{
			if (SlowSimulation)
				System.Threading.Thread.Sleep(1000);
			CVCallContext context = CVCallContext.Current;
			if (context == null)
				context = new CVCallContext();

			if (securityToken != null)
			{
				context.SecurityToken = securityToken.Token;
				context.CurrentUserName = securityToken.UserName;
			}
			else
			{
				context.SecurityToken = null;
			}

			CallContext.SetData(CVCallContext.SlotName, context);
		}

		/// <summary>
		/// Records a failed call: a failure to reach the server turns the state to Disconnected.
		/// </summary>
		internal void HandleCallFailure(Exception e)
		{
			if (IsConnectionFailure(e))
				SetState(ConnectionState.Disconnected);
		}

		/// <summary>
		/// Drops the session token and the call context's token.
		/// </summary>
		internal void ClearSession()
		{
			securityToken = null;
			CVCallContext context = CVCallContext.Current;
			if (context != null)
				context.SecurityToken = null;
		}

		private static bool IsConnectionFailure(Exception e)
		{
			for (Exception ex = e; ex != null; ex = ex.InnerException)
			{
				if (ex is SocketException || ex is IOException || ex is RemotingException)
					return true;
			}
			return false;
		}

		private static void RegisterChannel()
		{
			lock (channelLock)
			{
				if (clientChannel != null)
					return;

				Hashtable properties = new Hashtable();
				properties["name"] = "PrivaLiaClientChannel";
				clientChannel = new TcpClientChannel(properties, new BinaryClientFormatterSinkProvider());
				ChannelServices.RegisterChannel(clientChannel, false);
			}
		}

		private void Connect(string host, int hostPort)
		{
			hostName = host;
			port = hostPort;
			string baseUrl = string.Format("tcp://{0}:{1}/", host, hostPort);
			appServerClientAPI = (IAppServerClientAPI)Activator.GetObject(typeof(IAppServerClientAPI), baseUrl + AppServerClientAPIUri);
			appObjectProviderAPI = (IAppObjectProvider)Activator.GetObject(typeof(IAppObjectProvider), baseUrl + AppObjectProviderUri);
		}

		private bool Ping()
		{
			try
			{
				SetCallContext();
				return appServerClientAPI.IsAlive();
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// While a user is logged on, asks the server every few seconds whether it still answers, so
		/// that listeners learn when it goes away and when it comes back.
		/// </summary>
		private void OnMonitor(object state)
		{
			try
			{
				if (securityToken != null && !offline)
					CheckConnected();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.TraceWarning("Checking the connection failed: {0}", e.Message);
			}
			monitor.Change(MonitorInterval, System.Threading.Timeout.Infinite);
		}

		private void SetState(ConnectionState newState)
		{
			ConnectionState oldState;
			lock (stateLock)
			{
				oldState = connectionState;
				connectionState = newState;
			}

			if (oldState != newState)
			{
				ConnectionStateChangedEventHandler handler = ConnectionStateChangedEvent;
				if (handler != null)
					handler(oldState, newState);
			}
		}

		#endregion
	}
}
