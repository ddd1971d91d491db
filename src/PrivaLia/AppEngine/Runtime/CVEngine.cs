using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.DocumentManagement;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime.Cache;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppUIWinForm;
using PrivaLia.DB;
using PrivaLia.DB.Core;
using PrivaLia.DB.Transaction;
using PrivaLia.DB.Schema.DB;
using PrivaLia.Utility;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The client's facade of the application engine: the session, the logged-on user, the settings,
	/// the cache, the application assemblies and the questions put to the application server.
	/// The program creates one engine (CVEngineProxy when the server is remote) and publishes it
	/// as Instance.
	/// </summary>
	public abstract class CVEngine : IDisposable
	{
		/// <summary>
		/// The file name of the customer's application assembly.
		/// </summary>
		public const string ApplicationLibraryName = "PrivaLia.Application.dll";

		/// <summary>
		/// The file name of the compiled expressions assembly.
		/// </summary>
		public const string ExpressionLibraryName = "PrivaLia.Expressions.dll";

		private static CVEngine instance;

		private readonly object assemblyLock = new object();
		private Assembly applicationAssembly;
		private Assembly expressionsAssembly;

		private SingleUserSession session;
		private RuntimePlatformType platform;
		private EffectiveUser currentUser;
		private CacheManager cache;
		private ICVApplication application;
		private ICVDocumentManagementHelper documentManagementHelper;
		private ExpressLibWinForm expressLib;
		private PrivaLia.Application.AppFilterCollection filters;
		private RulesEngine rulesEngine;
		private ApplicationSettings applicationSettings;
		private AttributeFieldGroupList attributeFieldGroupList;
		private readonly DataEngine dataEngine = new DataEngine();
		private readonly ContextEngine contextEngine;
		private bool isAuthenticated;
		private bool isRepositoryEnabled;
		private bool checkOutRules;

		/// <summary>
		/// Creates the engine with its data store and the context engine over it.
		/// </summary>
		protected CVEngine()
		{
			contextEngine = new ContextEngine(dataEngine);
		}

		#region Properties

		/// <summary>
		/// The engine of this process.
		/// </summary>
		public static CVEngine Instance
		{
			get { return instance; }
			set { instance = value; }
		}

		/// <summary>
		/// The session kind.
		/// </summary>
		public SingleUserSession Session
		{
			get { return session; }
			set { session = value; }
		}

		/// <summary>
		/// The platform the engine runs on.
		/// </summary>
		public RuntimePlatformType Platform
		{
			get { return platform; }
			set { platform = value; }
		}

		/// <summary>
		/// The display name of the server's environment (empty when it cannot be had).
		/// </summary>
		public abstract string EnvironmentDisplayName { get; }

		/// <summary>
		/// The connection to the application server.
		/// </summary>
		public abstract ConnectionManager ConnectionManager { get; }

		/// <summary>
		/// The connection to the application server (security token, call context, connection check).
		/// </summary>
		public ConnectionManager AppServerConnection
		{
			get { return ConnectionManager; }
		}

		/// <summary>
		/// Answers licence questions from what the server says.
		/// </summary>
		public abstract LicenseManager LicenseManager { get; }

		/// <summary>
		/// The user's cache on this machine (null before logon).
		/// </summary>
		public CacheManager Cache
		{
			get { return cache; }
			protected set { cache = value; }
		}

		/// <summary>
		/// The logged-on user (null before logon).
		/// </summary>
		public EffectiveUser CurrentUser
		{
			get { return currentUser; }
			set { currentUser = value; }
		}

		/// <summary>
		/// True once a user has logged on (until Logout).
		/// </summary>
		public bool IsAuthenticated
		{
			get { return isAuthenticated; }
			protected set { isAuthenticated = value; }
		}

		/// <summary>
		/// What the engine asks the desktop (prompts, searches, data context).
		/// </summary>
		public ICVApplication Application
		{
			get { return application; }
			set { application = value; }
		}

		/// <summary>
		/// What the engine asks the desktop about documents (streaming, PDF, signatures).
		/// </summary>
		public ICVDocumentManagementHelper DocumentManagementHelper
		{
			get { return documentManagementHelper; }
			set { documentManagementHelper = value; }
		}

		/// <summary>
		/// The expression library of the desktop (null until the desktop sets it).
		/// </summary>
		public ExpressLibWinForm ExpressLib
		{
			get { return expressLib; }
			set { expressLib = value; }
		}

		/// <summary>
		/// The application's filters.
		/// </summary>
		public PrivaLia.Application.AppFilterCollection Filters
		{
			get { return filters; }
			set { filters = value; }
		}

		/// <summary>
		/// The rules engine (null until the desktop sets it).
		/// </summary>
		public RulesEngine RulesEngine
		{
			get { return rulesEngine; }
			set { rulesEngine = value; }
		}

		/// <summary>
		/// The application settings (null before InitSettings).
		/// </summary>
		public ApplicationSettings ApplicationSettings
		{
			get { return applicationSettings; }
			set { applicationSettings = value; }
		}

		/// <summary>
		/// The attribute field groups of the tables, as the server defines them.
		/// </summary>
		public AttributeFieldGroupList AttributeFieldGroupList
		{
			get
			{
				if (attributeFieldGroupList == null)
					attributeFieldGroupList = new AttributeFieldGroupList(this);
				return attributeFieldGroupList;
			}
		}

		/// <summary>
		/// Keeps the current record of each table.
		/// </summary>
		public ContextEngine ContextEngine
		{
			get { return contextEngine; }
		}

		/// <summary>
		/// The client's data store and its exchanges with the server; the context engine works over it.
		/// </summary>
		public DataEngine DataEngine
		{
			get { return dataEngine; }
		}

		/// <summary>
		/// True when changes to application objects are kept under task numbers (set by InitSettings).
		/// </summary>
		public bool IsRepositoryEnabled
		{
			get { return isRepositoryEnabled; }
			protected set { isRepositoryEnabled = value; }
		}

		/// <summary>
		/// True when rules must be checked out before they are changed (set by InitSettings).
		/// </summary>
		public bool CheckOutRules
		{
			get { return checkOutRules; }
			protected set { checkOutRules = value; }
		}

		/// <summary>
		/// Last-modified time (UTC) of the application assembly in the desktop directory; MinValue
		/// when there is none.
		/// </summary>
		public DateTime ApplicationLibraryDate
		{
			get { return GetLibraryDate(ApplicationLibraryName); }
		}

		/// <summary>
		/// Last-modified time (UTC) of the expressions assembly in the desktop directory; MinValue
		/// when there is none.
		/// </summary>
		public DateTime ExpressionLibraryDate
		{
			get { return GetLibraryDate(ExpressionLibraryName); }
		}

		/// <summary>
		/// The directory of the desktop program, where the application assemblies are kept.
		/// </summary>
		protected static string DesktopDirectory
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		#endregion

		#region Server questions

		/// <summary>
		/// Logs a user on with a password; true when the server accepts it.
		/// </summary>
		public abstract bool Authenticate(string userName, string password);

		/// <summary>
		/// Logs a Windows user on by the account's encoded SID; true when the server accepts it.
		/// </summary>
		public abstract bool AutoLogon(string userName, string userSid);

		/// <summary>
		/// True when the server logs users on with their Windows account.
		/// </summary>
		public abstract bool IsLdapEnabled();

		/// <summary>
		/// Fetches the settings of the session after logon: environment, document management and
		/// application settings, repository and rule check-out switches.
		/// </summary>
		public abstract void InitSettings();

		/// <summary>
		/// The searches and lists of the user.
		/// </summary>
		public abstract DBNavItemCollection GetDBSearches();

		/// <summary>
		/// Stores the user's settings on the server.
		/// </summary>
		public abstract void SaveUserSettings(EffectiveUser user, string taskId, out long regionId, string comment);

		/// <summary>
		/// Ends the session (does nothing when nobody is logged on).
		/// </summary>
		public abstract void Logout();

		/// <summary>
		/// Sends a notification (e-mail) to support through the server.
		/// </summary>
		public abstract void SendServerNotification(string subject, string body);

		/// <summary>
		/// True when the server offers a newer desktop; installerUrl then returns the encrypted
		/// address of its installer.
		/// </summary>
		public abstract bool CheckForDesktopUpdate(string desktopVersion, ref string installerUrl);

		/// <summary>
		/// Changes a user's password; empty on success, otherwise the reason it was refused.
		/// </summary>
		public abstract string ChangePassword(string userName, string oldPassword, string newPassword, string reason);

		/// <summary>
		/// The messages sent to the user since the last call; null or empty when none.
		/// </summary>
		public abstract string CheckForMessages();

		/// <summary>
		/// Asks the server which components are newer than the dates in parameters; the server fills in
		/// the newer components. Returns the application files that are newer.
		/// </summary>
		public abstract List<SerializableFile> CheckForApplicationUpdates(ref ApplicationUpdateParameters parameters);

		/// <summary>
		/// The application object repository (specs by type).
		/// </summary>
		public abstract AppObjectRepository GetAppObjectProvider();

		/// <summary>
		/// The database schema as the server defines it (stored in the cache).
		/// </summary>
		internal abstract DBSchema GetSchema();

		/// <summary>
		/// The rows of the table that the SQL command (a whole SELECT or a WHERE condition) selects.
		/// </summary>
		internal abstract System.Data.DataSet FillData(string tableName, string sqlCommand);

		/// <summary>
		/// The rows the search finds, one table per table of the search.
		/// </summary>
		internal abstract System.Data.DataSet FillSearchData(DBSearch search, bool blanksAllowedInSql);

		/// <summary>
		/// Stores the search (the caller's when private).
		/// </summary>
		internal abstract void SaveSearch(DBSearch search);

		/// <summary>
		/// Deletes the search.
		/// </summary>
		internal abstract void DeleteSearch(string searchName);

		/// <summary>
		/// Stores the changed rows; they come back as stored, refused ones with a RowError.
		/// </summary>
		internal abstract System.Data.DataSet CommitData(System.Data.DataSet changes);

		/// <summary>
		/// The rules, conditions and outcomes and when they changed.
		/// </summary>
		internal abstract void GetRules(out DateTime timeStamp, out List<RuleSpec> rules, out List<RuleConditionSpec> conditions, out List<RuleOutcomeSpec> outcomes);

		/// <summary>
		/// The attribute field groups of a table.
		/// </summary>
		internal abstract object[] GetAttributeFieldGroups(string tableName);

		/// <summary>
		/// A Word document filled from a template with the rows of a table.
		/// </summary>
		internal abstract SerializableFile GetWordDocument(string fileName, TableGraph graph, string tableName, string where);

		/// <summary>
		/// A file of the server's file store, or null.
		/// </summary>
		internal abstract SerializableFile GetFile(string relativePath);

		/// <summary>
		/// Stores a document in the server's file store; returns its path relative to the store.
		/// </summary>
		internal abstract string UploadFile(SerializableFile file);

		/// <summary>
		/// Fetches an application file from the server into the desktop directory (with the server's
		/// last-modified time); false when the server has no such file.
		/// </summary>
		protected abstract bool FetchApplicationFile(string fileName, string targetPath);

		#endregion

		#region Application assemblies

		/// <summary>
		/// True when the application assembly is in the desktop directory.
		/// </summary>
		public bool ApplicationLibraryExists()
		{
			return File.Exists(Path.Combine(DesktopDirectory, ApplicationLibraryName));
		}

		/// <summary>
		/// True when the application assembly is in the desktop directory and loads.
		/// </summary>
		public bool GetApplicationAssemblyInDesktopDirectory()
		{
			if (!ApplicationLibraryExists())
				return false;

			try
			{
				return GetApplicationAssembly(false) != null;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// The application assembly, loaded from the desktop directory. With reload it is first fetched
		/// again from the server and the new version is loaded. Throws FileNotFoundException when there
		/// is no application assembly.
		/// </summary>
		public Assembly GetApplicationAssembly(bool reload)
		{
			lock (assemblyLock)
			{
				string path = Path.Combine(DesktopDirectory, ApplicationLibraryName);
				if (reload)
				{
					if (!FetchApplicationFile(ApplicationLibraryName, path))
						throw new FileNotFoundException("The application server has no " + ApplicationLibraryName + ".", path);
					applicationAssembly = null;
				}

				if (applicationAssembly == null)
				{
					if (!File.Exists(path))
						throw new FileNotFoundException("The application assembly is missing.", path);
					applicationAssembly = Assembly.Load(File.ReadAllBytes(path));
				}
				return applicationAssembly;
			}
		}

		/// <summary>
		/// The expressions assembly, loaded from the desktop directory; with reload it is first fetched
		/// again from the server. Null when there is none.
		/// </summary>
		public Assembly GetExpressionsAssembly(bool reload)
		{
			lock (assemblyLock)
			{
				string path = Path.Combine(DesktopDirectory, ExpressionLibraryName);
				if (reload)
				{
					FetchApplicationFile(ExpressionLibraryName, path);
					expressionsAssembly = null;
				}

				if (expressionsAssembly == null && File.Exists(path))
					expressionsAssembly = Assembly.Load(File.ReadAllBytes(path));
				return expressionsAssembly;
			}
		}

		private static DateTime GetLibraryDate(string fileName)
		{
			string path = Path.Combine(DesktopDirectory, fileName);
			return File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Releases the cache.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the cache.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && cache != null)
			{
				cache.Dispose();
			}
		}

		#endregion
	}
}
