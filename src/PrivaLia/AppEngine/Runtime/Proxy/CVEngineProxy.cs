using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.AppEngine.Runtime.Cache;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.Config;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema.DB;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Runtime.Proxy
{
	/// <summary>
	/// The engine of a desktop whose application server is remote: every server question goes over
	/// .NET Remoting (TCP) through the ConnectionManager.
	/// </summary>
	public class CVEngineProxy : CVEngine
	{
		private readonly ConnectionManager connectionManager = new ConnectionManager();
		private readonly LicenseManager licenseManager;
		private string environmentDisplayName;
		private AppObjectRepository appObjectRepository;

		/// <summary>
		/// Creates the engine; it reaches no server until Initialize.
		/// </summary>
		public CVEngineProxy()
		{
			licenseManager = new LicenseManager(connectionManager);
			connectionManager.ConnectionStateChangedEvent += OnConnectionStateChanged;
		}

		#region Properties

		/// <summary>
		/// The connection to the application server.
		/// </summary>
		public override ConnectionManager ConnectionManager
		{
			get { return connectionManager; }
		}

		/// <summary>
		/// Answers licence questions from what the server says.
		/// </summary>
		public override LicenseManager LicenseManager
		{
			get { return licenseManager; }
		}

		/// <summary>
		/// The display name of the server's environment; empty when the server cannot be asked.
		/// </summary>
		public override string EnvironmentDisplayName
		{
			get
			{
				if (environmentDisplayName == null && connectionManager.Connected)
				{
					try
					{
						connectionManager.SetCallContext();
						environmentDisplayName = connectionManager.AppServerClientAPI.GetEnvironmentDisplayName() ?? string.Empty;
					}
					catch (Exception e)
					{
						connectionManager.HandleCallFailure(e);
					}
				}
				return environmentDisplayName ?? string.Empty;
			}
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Sets the servers to use (hosts and ports paired by position) and connects to the first one
		/// that answers. With offline nothing is contacted until the connection is checked again.
		/// </summary>
		public void Initialize(Collection<string> hostNames, Collection<int> ports, bool offline)
		{
			connectionManager.Initialize(hostNames, ports, !offline);
		}

		#endregion

		#region Logon

		/// <summary>
		/// Logs a user on with a password (sent as AccountManager.HashPW); true when the server accepts it.
		/// </summary>
		public override bool Authenticate(string userName, string password)
		{
			SessionToken token = Call(api => api.Authenticate(userName, AccountManager.HashPW(userName, password)), false);
			return StartSession(token);
		}

		/// <summary>
		/// Logs a Windows user on by the account's encoded SID; true when the server accepts it.
		/// </summary>
		public override bool AutoLogon(string userName, string userSid)
		{
			SessionToken token = Call(api => api.AutoLogon(userName, userSid), false);
			return StartSession(token);
		}

		/// <summary>
		/// True when the server logs users on with their Windows account.
		/// </summary>
		public override bool IsLdapEnabled()
		{
			return Call(api => api.IsLdapEnabled(), false);
		}

		/// <summary>
		/// Ends the session (does nothing when nobody is logged on); a server that cannot be reached
		/// is not an error here.
		/// </summary>
		public override void Logout()
		{
			if (!IsAuthenticated)
				return;

			try
			{
				if (connectionManager.Connected)
					Call(api => { api.Logout(); return true; }, true);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
			}
			finally
			{
				connectionManager.ClearSession();
				IsAuthenticated = false;
			}
		}

		/// <summary>
		/// Changes a user's password; empty on success (the user's hash is then updated), otherwise the
		/// server's reason.
		/// </summary>
		public override string ChangePassword(string userName, string oldPassword, string newPassword, string reason)
		{
			string newHash = AccountManager.HashPW(userName, newPassword);
			string response = Call(api => api.ChangePassword(userName, AccountManager.HashPW(userName, oldPassword), newHash, reason), true);
			if (string.IsNullOrEmpty(response) && CurrentUser != null &&
				string.Equals(CurrentUser.Name, userName, StringComparison.OrdinalIgnoreCase))
			{
				CurrentUser.PasswordHash = newHash;
			}
			return response ?? string.Empty;
		}

		private bool StartSession(SessionToken token)
		{
			if (token == null)
				return false;

			connectionManager.SecurityToken = token;
			EffectiveUser user = Call(api => api.GetCurrentUser(), true);
			if (user == null)
			{
				connectionManager.ClearSession();
				return false;
			}

			CurrentUser = user;
			if (Cache == null)
				Cache = new CacheManager(connectionManager.HostName, connectionManager.Port, user.Name);
			IsAuthenticated = true;
			return true;
		}

		#endregion

		#region Settings

		/// <summary>
		/// Fetches the settings of the session: environment, document management and application
		/// settings, repository and rule check-out switches.
		/// </summary>
		public override void InitSettings()
		{
			RuntimeSettings.EnvironmentSettings = Call(api => api.GetEnvironmentSettings(), true);
			RuntimeSettings.DocumentManagementSettings = Call(api => api.GetDocumentManagementSettings(), true);
			ApplicationSettings = Call(api => api.GetApplicationSettings(), true);
			IsRepositoryEnabled = Call(api => api.IsRepositoryEnabled(), true);
			CheckOutRules = Call(api => api.CheckOutRules(), true);
		}

		/// <summary>
		/// Stores the user's settings on the server.
		/// </summary>
		public override void SaveUserSettings(EffectiveUser user, string taskId, out long regionId, string comment)
		{
			IAppServerClientAPI api = PrepareCall(true);
			try
			{
				api.SaveUserSettings(user, taskId, out regionId, comment);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				throw;
			}
		}

		/// <summary>
		/// The searches and lists of the user.
		/// </summary>
		public override DBNavItemCollection GetDBSearches()
		{
			return Call(api => api.GetDBSearches(), true);
		}

		#endregion

		#region Updates, messages, notifications

		/// <summary>
		/// Asks the server which components are newer than the dates in parameters; a newer schema is
		/// stored in the user's cache. Returns the application files that are newer; null while the user works offline.
		/// </summary>
		public override List<SerializableFile> CheckForApplicationUpdates(ref ApplicationUpdateParameters parameters)
		{
			// While the user works offline the periodic checks wait for the way back online.
			if (connectionManager.Offline)
				return null;
			IAppServerClientAPI api = PrepareCall(true);
			List<SerializableFile> files;
			try
			{
				files = api.CheckForApplicationUpdates(ref parameters);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				throw;
			}

			if (parameters != null && parameters.schema != null && Cache != null)
				Cache.SetDBSchema(parameters.schema);

			return files ?? new List<SerializableFile>();
		}

		/// <summary>
		/// True when the server offers a newer desktop; installerUrl then returns the encrypted address
		/// of its installer.
		/// </summary>
		public override bool CheckForDesktopUpdate(string desktopVersion, ref string installerUrl)
		{
			IAppServerClientAPI api = PrepareCall(true);
			try
			{
				return api.CheckForDesktopUpdate(desktopVersion, ref installerUrl);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				throw;
			}
		}

		/// <summary>
		/// The messages sent to the user since the last call; null or empty when none (or while the user works offline).
		/// </summary>
		public override string CheckForMessages()
		{
			return connectionManager.Offline ? null : Call(api => api.CheckForMessages(), true);
		}

		/// <summary>
		/// Sends a notification (e-mail) to support through the server.
		/// </summary>
		public override void SendServerNotification(string subject, string body)
		{
			Call(api => { api.SendServerNotification(subject, body); return true; }, true);
		}

		/// <summary>
		/// Fetches an application file into the desktop directory with the server's last-modified time.
		/// </summary>
		protected override bool FetchApplicationFile(string fileName, string targetPath)
		{
			IAppServerClientAPI api = PrepareCall(true);
			SerializableFile file;
			DateTime lastModified;
			try
			{
				file = api.GetApplicationFile(fileName, out lastModified);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				throw;
			}

			if (file == null)
				return false;

			file.Save(targetPath);
			if (lastModified != DateTime.MinValue && lastModified != DateTime.MaxValue)
				File.SetLastWriteTimeUtc(targetPath, lastModified.Kind == DateTimeKind.Local ? lastModified.ToUniversalTime() : lastModified);
			return true;
		}

		#endregion

		#region Data

		/// <summary>
		/// The application object repository (specs by type); the same repository every time, so that
		/// its listeners hear of every object created or deleted through it.
		/// </summary>
		public override AppObjectRepository GetAppObjectProvider()
		{
			if (appObjectRepository == null)
				appObjectRepository = new AppObjectRepository(new AppObjectProviderClient(this));
			return appObjectRepository;
		}

		internal override DBSchema GetSchema()
		{
			return Call(api => api.GetSchema(), true);
		}

		internal override System.Data.DataSet FillData(string tableName, string sqlCommand)
		{
			return Call(api => api.FillData(tableName, sqlCommand), true);
		}

		internal override System.Data.DataSet FillSearchData(DBSearch search, bool blanksAllowedInSql)
		{
			return Call(api => api.FillSearchData(search, blanksAllowedInSql), true);
		}

		internal override void SaveSearch(DBSearch search)
		{
			search.AppSpecId = Call(api => api.SaveSearch(search), true);
			CurrentUser.EffectiveObjectRights[search.AppSpecId] = new PrivaLia.Security.AccessRights(true, true);
		}

		internal override void DeleteSearch(string searchName)
		{
			Call(api => { api.DeleteSearch(searchName); return true; }, true);
		}

		internal override System.Data.DataSet CommitData(System.Data.DataSet changes)
		{
			return Call(api => api.CommitData(changes), true);
		}

		internal override void GetRules(out DateTime timeStamp, out List<RuleSpec> rules, out List<RuleConditionSpec> conditions, out List<RuleOutcomeSpec> outcomes)
		{
			IAppServerClientAPI api = PrepareCall(true);
			try
			{
				api.GetRules(out timeStamp, out rules, out conditions, out outcomes);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				throw;
			}
		}

		internal override object[] GetAttributeFieldGroups(string tableName)
		{
			return Call(api => api.GetAttributeFieldGroups(tableName), true);
		}

		internal override SerializableFile GetWordDocument(string fileName, TableGraph graph, string tableName, string where)
		{
			return Call(api => api.GetWordDocument(fileName, graph, tableName, where), true);
		}

		internal override SerializableFile GetFile(string relativePath)
		{
			return Call(api => api.GetFile(relativePath), true);
		}

		internal override string UploadFile(SerializableFile file)
		{
			return Call(api => api.UploadFile(file), true);
		}

		#endregion

		#region Calls

		/// <summary>
		/// Gets the server API ready for a call on this thread: reconnects when the connection was
		/// lost, renews an expired session token (when a session is needed) and sets the call context.
		/// </summary>
		private IAppServerClientAPI PrepareCall(bool needsSession)
		{
			IAppServerClientAPI api = connectionManager.AppServerClientAPI;
			if (api == null)
				throw new InvalidOperationException("The engine is not initialized with an application server.");

			if (!connectionManager.Connected && !connectionManager.CheckConnected())
			{
				throw new PrivaLiaException(string.Format("The application server at {0}:{1} cannot be reached.",
					connectionManager.HostName, connectionManager.Port));
			}

			api = connectionManager.AppServerClientAPI;
			if (needsSession)
				connectionManager.ValidateSecurityToken();
			connectionManager.SetCallContext();
			return api;
		}

		/// <summary>
		/// Puts one question to the server; a failure to reach it turns the state to Disconnected
		/// before the exception goes on.
		/// </summary>
		private T Call<T>(Func<IAppServerClientAPI, T> question, bool needsSession)
		{
			IAppServerClientAPI api = PrepareCall(needsSession);
			try
			{
				return question(api);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				throw;
			}
		}

		/// <summary>
		/// Puts one question to the remote application object provider (session needed).
		/// </summary>
		internal T CallObjectProvider<T>(Func<IAppObjectProvider, T> question)
		{
			PrepareCall(true);
			try
			{
				return question(connectionManager.AppObjectProviderAPI);
			}
			catch (Exception e)
			{
				connectionManager.HandleCallFailure(e);
				throw;
			}
		}

		private void OnConnectionStateChanged(ConnectionState oldState, ConnectionState newState)
		{
			if (newState == ConnectionState.Ready && oldState != ConnectionState.Ready)
			{
				// A server reached again (possibly another one) is asked again.
				licenseManager.Reset();
				environmentDisplayName = null;
			}
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Releases the cache and stops listening to the connection.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				connectionManager.ConnectionStateChangedEvent -= OnConnectionStateChanged;
			base.Dispose(disposing);
		}

		#endregion
	}
}
