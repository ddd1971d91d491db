/*
 * Starts the desktop client, connects it to an application server and runs the main window until
 * it closes. Main works out the server hosts and ports from the command line, the config file, the
 * binder assembly or a dialog, then signs the user in through a login form or command-line
 * credentials. After sign-in it wires the controllers into the engine, starts the update timer and
 * the automation server, and runs the main form; on the way out it saves cache and settings, logs
 * out and disposes the engine. Controllers are static singletons created lazily under one lock and
 * kept in a shared list. Init, action-setting transfer and OnExit all walk that list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Configuration;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.Proxy;
using PrivaLia.AppClient.Controllers;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppClient.UI;
using PrivaLia.AppClient.Automation;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.Mapping;
using PrivaLia.AppUIWinForm;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.Utility;
using PrivaLia.Utility.Instrumentation;
using PrivaLia.AppSpec.Instrumentation;
using PrivaLia.Utility.Tracing;
using System.Runtime.Remoting.Messaging;
using PrivaLia.AppSpec.Tracing;
using PrivaLia.Application.Expressions;
using PrivaLia.Application.Navigation;
using static PrivaLia.AppClient.Instrumentation.AppClientInstrumentor;


namespace PrivaLia.AppClient
{
	/// <summary>
	/// The PrivaLia Application Client Application Class. 
	/// </summary>
	public class PrivaLiaAppClient
	{
		/// <summary>
		/// Config keys read first for the last host and port used; the DEFAULT_ keys below are the
		/// fallback and are the ones UpdateHostsAndPortsConfig writes.
		/// </summary>
		private const string HOST = "host";
		private const string PORT = "port";
		private const string DEFAULT_HOST = "defaultHost";
		private const string DEFAULT_PORT = "defaultPort";

		/// <summary>
		/// Assigned only in Init, so MainForm and everything that touches the window stay null
		/// until InitializeDesktopUI has run.
		/// </summary>
		private static MainForm mainForm;

		/// <summary>
		/// Every controller created so far, in creation order. Init, GetAction and OnExit walk this
		/// list, so they see only controllers that already exist when they run.
		/// </summary>
		private static readonly ArrayList controllers = new ArrayList();
		private static AppClientMainFormController appClientMainFormController;
		private static AppClientUserPrefsController appClientUserPrefsController;
		private static AppClientBinderController appClientBinderController;
		private static AppClientSystemSettingsController appClientSystemSettingsController;
		private static AppClientDataController appClientDataController;
		private static AppClientActivityController appClientActivityController;
		private static AppClientSecurityController securityController;
		private static AppClientSchemaController schemaController;
		private static AppClientDocumentManagementController documentManagementController;
		private static AppClientRulesEngineController rulesEngineController;

		/// <summary>
		/// Created in Init; the sheet and layout queries near the end of the class need it.
		/// </summary>
		private static BinderWindowManager binderWindowManager;
		private static AppUpdateManager updateManager;
		private static UpdateHelpEventHandler updateHelpEventHandler;
		private static UIActivityCompletedHandler uiActivityCompletedHandler;
		/// <summary>
		/// Set by CheckForDesktopUpdate. Main reads it after the login dialog and, if it is true,
		/// starts the downloaded installer and exits instead of opening the desktop.
		/// </summary>
		private static bool desktopUpdateInProgress;
		/// <summary>
		/// True only while LoadApplicationLayout restores the previous session, so other code can
		/// tell a restore apart from user actions.
		/// </summary>
		private static bool loadingLayoutInProgress;

		private static CommandLine commandLine;
		/// <summary>
		/// Filled by reference from the server in CheckForDesktopUpdate. Main uses its file part to
		/// find the downloaded installer.
		/// </summary>
		private static string msiInstallerUrl;
		private static string msiLocalInstallDir;

		/// <summary>
		/// Guard against re-entry in OnApplicationError, in case showing or reporting an error
		/// raises another error.
		/// </summary>
		private static bool handlingError;

		private static DesktopAutomationServer automationServer;

		/// <summary>
		/// Records where LoadHostsAndPorts found the server address. Main passes it on to the login
		/// form and uses it to decide whether to prompt or to write the config.
		/// </summary>
		public enum HostAndPortSource
		{
			NoSource,
			FromCmdLine,
			FromConfigFile,
			FromBinderAssemblyManager,
			FromUserDialog,		
		}

		#region Static Properties
		public static MainForm MainForm
		{
			get { return mainForm; }
		}

		/// <summary>
		/// Each controller property below creates its controller on first read through the matching
		/// Create method. Reading a property can therefore add a controller to the shared list as a
		/// side effect.
		/// </summary>
		public static AppClientMainFormController AppClientMainFormController
		{
			get
			{
				if (appClientMainFormController == null)
					CreateMainFormController();
				return appClientMainFormController;
			}
		}

		public static AppClientUserPrefsController UserPrefsController
		{
			get
			{
				if (appClientUserPrefsController == null)
					CreateUserPrefsController();
				return appClientUserPrefsController;
			}
		}

		public static AppClientBinderController AppClientBinderController
		{
			get
			{
				if (appClientBinderController == null)
					CreateBinderController();
				return appClientBinderController;
			}
		}

		public static AppClientSystemSettingsController AppClientSystemSettingsController
		{
			get
			{
				if (appClientSystemSettingsController == null)
					CreateSystemSettingsController();
				return appClientSystemSettingsController;
			}
		}

		public static AppClientDataController AppClientDataController
		{
			get
			{
				if (appClientDataController == null)
					CreateDataController();
				return appClientDataController;
			}
		}

		public static AppClientActivityController AppClientActivityController
		{
			get
			{
				if (appClientActivityController == null)
					CreateActivityController();
				return appClientActivityController;
			}
		}

		public static AppClientSecurityController AppClientSecurityController
		{
			get
			{
				if (securityController == null)
					CreateSecurityController();
				return securityController;
			}
		}

		public static AppClientSchemaController AppClientSchemaController
		{
			get
			{
				if (schemaController == null)
					CreateSchemaController();
				return schemaController;
			}
		}

		public static AppClientDocumentManagementController AppClientDocumentManagementController
		{
			get
			{
				if (documentManagementController == null)
					CreateDocumentManagementController();
				return documentManagementController;
			}
		}

		public static AppClientRulesEngineController AppClientRulesEngineController
		{
			get
			{
				if (rulesEngineController == null)
					CreateRulesEngineController();
				return rulesEngineController;
			}
		}

		/// <summary>
		/// The update manager is created lazily like the controllers but is never added to the
		/// controller list, so it gets no help handler and no action settings.
		/// </summary>
		public static AppUpdateManager AppUpdateManager
		{
			get
			{
				if (updateManager == null)
					CreateUpdateManager();
				return updateManager;
			}
		}

		public static UpdateHelpEventHandler UpdateHelpEventHandler
		{
			get { return updateHelpEventHandler; }
		}

		public static UIActivityCompletedHandler UIActivityCompletedHandler
		{
			get { return uiActivityCompletedHandler; }
		}

		/// <summary>
		/// Goes through UserPrefsController, so reading this creates that controller if it does not
		/// exist yet.
		/// </summary>
		public static UISettings UISettings
		{
			get { return UserPrefsController.UISettings; }
		}

		public static SpellCheckSettings SpellCheckSettings
		{
			get { return AppClientSystemSettingsController.SpellCheckSettings; }
		}

		public static UserBookmarks UserBookmarks
		{
			// Needs a signed-in user; CurrentUser is dereferenced without a check.
			get { return CVEngine.Instance.CurrentUser.UserBookmarks; }
		}

		public static bool LoadingLayoutInProgress
		{
			get { return loadingLayoutInProgress; }
		}
		#endregion

		#region Routines
		/// <summary>
		/// Windows Forms and the clipboard used in CopyContextToClipboard need a single-threaded
		/// apartment. Main runs the whole start-up, message loop and shutdown in order, and its
		/// finally block always logs out and disposes the engine, even after an early return.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			// 1) Pre intialization
			InstrumentationUtil.InstrumentationName = "Desktop";
			// Subscribed before EventManager.Initialize, so errors raised during logging set-up
			// already reach OnApplicationError.
			EventManager.NotifyErrorEvent += new EventHandler<NotifyErrorEventArgs>(OnApplicationError);
			EventManager.Initialize(LoggingFactory.LoadInitialConfiguration(PrivaLiaProduct.Desktop));

			TraceConfiguration traceConfig = TraceFactory.LoadFromFile(PrivaLiaProduct.Desktop);
			// Tracing is switched on only when a trace configuration file could be loaded.
			if (traceConfig != null)
				CVTracer.Initialize(traceConfig);

			System.Windows.Forms.Application.EnableVisualStyles();

			try
			{
				// 2) Initialize static data
				commandLine = new CommandLine(args);


				// When started with the activate switch and DesktopAutomationClient.Activate
				// returns true, this process exits before any engine is created.
				if (commandLine.Activate && DesktopAutomationClient.Activate(commandLine.Binder,
					commandLine.Sheet, commandLine.Table, commandLine.Field, commandLine.FieldValue))
					return;

				// 3) Instantiate the application engine

				if (commandLine.DebuggingCmdLine)
					MessageBox.Show(CommandLine.ConcatArgs(args), "Command Line");

				// The cast to CVEngineProxy further down and in the finally block's engine calls
				// depend on this assignment.
				CVEngine.Instance = new CVEngineProxy(); // If application server is remote
				CVEngine.Instance.Session = new SingleUserSession();
				CVEngine.Instance.Platform = RuntimePlatformType.Windows;

				// 4) Load hosts / ports
				Collection<string> hostNames = new Collection<string>();
				Collection<int> ports = new Collection<int>();

				// The two collections are cleared and refilled in place, or replaced when the
				// binder assembly supplies them; that is why they are passed by reference.
				HostAndPortSource hostAndPortSource = LoadHostsAndPorts(ref hostNames, ref ports);
				string hostNamesStr = StringUtil.ConvertToDelimitedString(hostNames, ',');
				string portsStr = StringUtil.ConvertToDelimitedString(ports, ',');

				if (hostAndPortSource == HostAndPortSource.NoSource)
				{
					// The code below reads index 0 of both collections, so it relies on the dialog
					// having filled the collections passed to it.
					HostAndPortDialog dialog = new HostAndPortDialog(hostNames, ports);
					dialog.ShowDialog();
					if (dialog.DialogResult == DialogResult.Cancel)
					{
						MessageBox.Show(string.Format("{0}{1}{2}", Resource.String("ApplicationLaunchNoHostOrPort_Error"),
							Environment.NewLine, Resource.String("ApplicationLaunchNoHostOrPort_Options")),
							Resource.String("ApplicationLaunchNoHostOrPort_Title"),
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					// Stores the first host and port chosen under the primary keys. The full lists
					// then become the defaults through UpdateHostsAndPortsConfig, which also saves
					// the config.
					if (PrivaLiaConfigurationManager.AppSettings.Settings[HOST] != null)
						PrivaLiaConfigurationManager.AppSettings.Settings[HOST].Value = hostNames[0];
					else
						PrivaLiaConfigurationManager.AppSettings.Settings.Add(HOST, hostNames[0]);

					if (PrivaLiaConfigurationManager.AppSettings.Settings[PORT] != null)
						PrivaLiaConfigurationManager.AppSettings.Settings[PORT].Value = ports[0].ToString();
					else
						PrivaLiaConfigurationManager.AppSettings.Settings.Add(PORT, ports[0].ToString());

					hostAndPortSource = HostAndPortSource.FromUserDialog;
					// Rebuilt because the dialog may have changed the collections since the
					// strings were first made.
					hostNamesStr = StringUtil.ConvertToDelimitedString(hostNames, ',');
					portsStr = StringUtil.ConvertToDelimitedString(ports, ',');
						
					UpdateHostsAndPortsConfig(hostNamesStr, portsStr, true);
				}
				else if (hostAndPortSource == HostAndPortSource.FromCmdLine && commandLine.UpdateConfig)
				{
					// With UpdateConfig, a command-line host and port are only written to the
					// config as defaults and the process exits without logging in.
					UpdateHostsAndPortsConfig(hostNamesStr, portsStr, false);
					return;
				}
	
				((CVEngineProxy)CVEngine.Instance).Initialize(hostNames, ports, false);
				// A first use, from either the config or the command line, makes the client fetch
				// application DLLs.
				if (DetermineIfFirstUse())
					commandLine.GetApplicationDlls = true;

				bool authenticated = false;
				bool anotherDesktopInstanceRunning = false;

				if (commandLine.RunReport)
				{
					// Credentials must come from the command line; a report run never shows the
					// login form and always exits after this branch.
					authenticated = CommandLineAuthenticate(commandLine);
					if (commandLine.RunReport)
					{
						if (authenticated)
						    AppReportsManager.RunReportAndPrint(commandLine.ReportClassName, commandLine.SheetFilter, commandLine.ShowPrintDialog);
						else
							AppClientInstrumentor.AppClientMessages.Error("Cannot run report.  Login failure.");
						return;
					}
				}

				// Sign-in for a normal start happens inside the login form. Its dialog result
				// decides authentication below.
				LoginForm loginForm = new LoginForm(hostAndPortSource, commandLine, CVEngine.Instance.EnvironmentDisplayName);
				loginForm.ShowDialog();

				// A read-only cache is taken to mean another desktop instance already holds it;
				// the login result is then ignored.
				if (CVEngine.Instance.Cache != null && CVEngine.Instance.Cache.IsReadOnly)
					anotherDesktopInstanceRunning = true;
				else
				{ 
					authenticated = (loginForm.DialogResult == DialogResult.OK);

					if (desktopUpdateInProgress)
					{
						// The installer is started only when an install folder was set; the
						// desktop exits either way.
						if (StringEval.HasValue(msiLocalInstallDir))
						{
							FileID fileID = new FileID(msiInstallerUrl);
							string msiFile = fileID.GetFilePart();
							System.Diagnostics.Process.Start("msiexec.exe",
								string.Format("/i \"{0}\"", Path.Combine(msiLocalInstallDir, msiFile)));
						}
						return;	// Exit desktop
					}
					// Signing in is not enough to continue: without the application library the
					// client stops after the warning.
					if (authenticated && !CVEngine.Instance.ApplicationLibraryExists())
					{
						MessageBox.Show(string.Format("{0}{1}{2}", Resource.String("ApplicationDLLMissing.Error"), 
							Environment.NewLine, Resource.String("ApplicationDLLMissing.Admin")), 
							Resource.String("ApplicationDLLMissing.Title"), 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
				}

				if (anotherDesktopInstanceRunning)
				{
					MessageBox.Show(Resource.String("MainForm.Startup.MultipleDesktopsError"), string.Empty,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if (authenticated &&
					CVEngine.Instance != null)
				{
					// 5) Initialize application controllers
					CVEngine.Instance.Application = AppClientDataController;
					// The engine calls back into the data and document-management controllers from
					// here on, so they are attached before the timer starts and before the window
					// opens.
					CVEngine.Instance.DocumentManagementHelper = AppClientDocumentManagementController;
					CVEngine.Instance.ConnectionManager.UpdateStateForListeners();

					// 6) Start periodic channel updates
					AppUpdateManager.StartUpdateTimer();

					// 7) Set the context for this session based on login credentials
					CVCallContext context = new CVCallContext();
					context.CurrentUserName = CVEngine.Instance.CurrentUser.Name;
					context.EnvironmentDisplayName = CVEngine.Instance.EnvironmentDisplayName;
					// Puts the user and environment into the logical call context under this key,
					// where code in the same call context can read them.
					CallContext.SetData("CVCallContext", context);

					// 8) Enter the message loop
					mainForm.InitialBinder = commandLine.Binder;
					// mainForm is set only in Init, which must have run during sign-in for these
					// assignments to work.
					mainForm.InitialSheet = commandLine.Sheet;
					mainForm.InitialContextTable = commandLine.Table;
					mainForm.InitialContextField = commandLine.Field;
					mainForm.InitialContextFieldValue = commandLine.FieldValue;

					// Started only once the main form exists, because the server is built around
					// it; the finally block stops it.
					automationServer = new DesktopAutomationServer(mainForm);
					automationServer.Start();

					// Tests start before the message loop, so they run before the main window is
					// shown.
					if (commandLine.RunTests)
						TestHarness.RunTest(commandLine.TestName);
						
					// Blocks until the main form closes. The steps after it save the session.
					System.Windows.Forms.Application.Run(mainForm);
			
					// The timer stops before the cache is written, so no scheduled update runs
					// during the save.
					AppUpdateManager.StopTimer();
					AppClientDataController.CacheData(true);

					CVEngine.Instance.SaveUserSettings(CVEngine.Instance.CurrentUser, string.Empty, out _, string.Empty);
				}
			}
			catch (Exception e)
			{
				// Any exception during start-up or the message loop is shown in the fatal error
				// form and logged; the finally block still cleans up.
				FatalExceptionForm errorForm = new FatalExceptionForm(e);
				errorForm.ShowDialog();
				AppClientMessages.Error(e, e.Message, EventNotifyFlags.Log);
			}
			finally
			{
				// Safe cleanup
				if (automationServer != null)
					automationServer.Stop();
					
				// Logout comes before the helpers are cleared and before Dispose, so the engine
				// still has its application objects while it logs out.
				if (CVEngine.Instance != null)
				{
					CVEngine.Instance.Logout();

					CVEngine.Instance.Application = null;
					CVEngine.Instance.DocumentManagementHelper = null;
				}

				// Mapping is ended whether or not an engine was ever created.
				MappingSession.Instance.TerminateMapping();

				if (CVEngine.Instance != null)
					CVEngine.Instance.Dispose();
			}				
		}

		/// <summary>
		/// Signs in with the command-line user name and password and, on success, prepares schema,
		/// controllers and UI in a fixed order. Returns false without trying when either value is
		/// empty, and false after any failure. Server-locked and product errors are shown in a
		/// message box; other errors are logged.
		/// </summary>
		private static bool CommandLineAuthenticate(CommandLine command)
		{
			// Determine if user name and password were passed in
			if (StringEval.HasValue(command.Username) &&
				StringEval.HasValue(command.Password))
			{
				try
				{
					// Now try logging in
					if (CVEngine.Instance.Authenticate(command.Username, command.Password))
					{
						// Settings must load before the expression library and schema are set up,
						// and before the user's UI settings are read further down.
						CVEngine.Instance.InitSettings();

						InitializeExpressLib();

						SchemaManager.Schema = AppClientDataController.CVDataProvider.GetSchema();
						// A report run needs only the engine, expression library and schema, so
						// the controller and UI set-up is skipped.
						if (!command.RunReport)
						{
							AppClientDataController.DBNavItemCollection = CVEngine.Instance.GetDBSearches();
							// 5) Initialize controllers that may be user specific
							InitializeControllers();

							// Set before InitializeDesktopUI, which copies these UI settings into
							// the data and document-management controllers.
							UserPrefsController.UISettings = CVEngine.Instance.CurrentUser.UserSettings.UISettings;

							InitializeDesktopUI();
							AppClientDataController.InitializeFormsDSFromCache();
							AppClientRulesEngineController.InitializeRulesEngine();

							AppClientSchemaController.InitializeAttributeFieldGroups();
						}
						return true;
					}

					// Reached only when Authenticate returns false; exceptions take the catch
					// blocks instead.
					AppClientMessages.Error($"User '{command.Username}' failed to authenticated from command line");
				}
				catch (AppServerLockedException aex)
				{
					if (string.IsNullOrEmpty(aex.Message))
						MessageBox.Show("The Application Server is currently locked");
					else
						MessageBox.Show(aex.Message);
				}
				catch (PrivaLiaException e)
				{
					MessageBox.Show(e.Message);
				}
				catch (Exception e)
				{
					AppClientMessages.Error(e,e.Message);
				}
			}

			return false;
		}

		/// <summary>
		/// Tries sources in order: the command line, the primary config keys, the DEFAULT_ config
		/// keys, then the binder assembly, and returns the first that gives both hosts and ports.
		/// NoSource means Main must ask the user, and any exception also yields NoSource after
		/// logging its message.
		/// </summary>
		private static HostAndPortSource LoadHostsAndPorts(ref Collection<string> hostNames, ref Collection<int> ports)
		{
			// Try to get host name and port from command line

			try
			{
				hostNames.Clear();
				ports.Clear();

				// Both lists must be non-empty. Hosts without ports fall through to the config
				// file.
				bool hostAndPortsSpecifiedFromCmdLine = (commandLine.HostName.Count > 0 && commandLine.Port.Count > 0);

				if (hostAndPortsSpecifiedFromCmdLine)
				{
					for (int i = 0; i < commandLine.HostName.Count; i++)
						hostNames.Add(commandLine.HostName[i]);

					for (int i = 0; i < commandLine.Port.Count; i++)
						ports.Add(commandLine.Port[i]);

					return HostAndPortSource.FromCmdLine;
				}

				// if no host name or port from the command line, or not entered by the user,
				// try to read host name and port from the config file
				string hn = (PrivaLiaConfigurationManager.AppSettings.Settings[HOST] != null) ?
					PrivaLiaConfigurationManager.AppSettings.Settings[HOST].Value : string.Empty;
				string p = (PrivaLiaConfigurationManager.AppSettings.Settings[PORT] != null) ?
					PrivaLiaConfigurationManager.AppSettings.Settings[PORT].Value : string.Empty;
				// The default keys are used only when the primary host or primary port is missing
				// or blank; they then replace both values.
				if (string.IsNullOrEmpty(hn.Trim()) || string.IsNullOrEmpty(p.Trim()))
				{
					hn = (PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_HOST] != null) ?
						PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_HOST].Value : string.Empty;
					p = (PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_PORT] != null) ?
						PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_PORT].Value : string.Empty;
				}
			
				// If we have a host name and a port, exit with the correct return code
				if (StringEval.HasValue(hn.Trim()) && StringEval.HasValue(p.Trim()))
				{
					// Hosts and ports are paired by position up to the shorter list, and pairs
					// whose port is not an integer are dropped. For example, "h1,h2,h3" with
					// "8080,9090" gives (h1,8080) and (h2,9090). If no port parses, the lists stay
					// empty but the source is still FromConfigFile.
					string[] hostNamesStr  = hn.Split(',');
					string[] portsStr = p.Split(',');
					for (int i = 0; i < hostNamesStr.Length && i < portsStr.Length; i++)
					{
						int port;
						if (int.TryParse(portsStr[i], out port))
						{
							hostNames.Add(hostNamesStr[i]);
							ports.Add(port);
						}
					}

					return HostAndPortSource.FromConfigFile;
				}

				// If we had no host name or port, see if the binder assembly has it
				if (CVEngine.Instance.GetApplicationAssemblyInDesktopDirectory())
				{
					// Obtain the host name and port, if available, from the binder assembly manager
					BindersAssemblyManager.GetAppServerSettings(out hostNames, out ports);
					// The binder assembly replaces both collections through out parameters;
					// because they came in by reference, the caller sees the new ones.
					if (hostNames.Count > 0 && ports.Count > 0)
					{
						// Update configuration file with the values that we have been able to find
						UpdateHostsAndPortsConfig();
						return HostAndPortSource.FromBinderAssemblyManager;
					}
				}

				// Now just enter and let the user ask for it
				return HostAndPortSource.NoSource;
			}
			catch (Exception e)
			{
				AppClientMessages.Error(e.Message);
				return HostAndPortSource.NoSource;
			}
		}

		/// <summary>
		/// Reads the server settings from the binder assembly again and writes them as the config
		/// defaults.
		/// </summary>
		public static void UpdateHostsAndPortsConfig()
		{
			Collection<string> hostNames;
			Collection<int> ports;

			BindersAssemblyManager.GetAppServerSettings(out hostNames, out ports);
			UpdateHostsAndPortsConfig(StringUtil.ConvertToDelimitedString(hostNames, ','), 
				StringUtil.ConvertToDelimitedString(ports, ','), true);
		}

		/// <summary>
		/// Writes the comma-separated lists to the DEFAULT_ keys and saves only modified settings.
		/// Nothing is written unless both strings are non-empty. The refresh flag is not read here,
		/// and errors are logged, not thrown.
		/// </summary>
		public static void UpdateHostsAndPortsConfig(string hostNames, string ports, bool refresh)
		{
			try
			{
				// Update configuration file with the values that we have been able to find
				if (!string.IsNullOrEmpty(hostNames) && !string.IsNullOrEmpty(ports))
				{
					if (PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_PORT] != null)
						PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_PORT].Value = ports;
			        else
						PrivaLiaConfigurationManager.AppSettings.Settings.Add(DEFAULT_PORT, ports);
		        
					if (PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_HOST] != null)
						PrivaLiaConfigurationManager.AppSettings.Settings[DEFAULT_HOST].Value = hostNames;
				    else
						PrivaLiaConfigurationManager.AppSettings.Settings.Add(DEFAULT_HOST, hostNames);

					PrivaLiaConfigurationManager.Save(ConfigurationSaveMode.Modified);		        
				}
			}
			catch (Exception e)
			{
				AppClientMessages.Error(e.Message);
			}
		}

		public static void InitializeExpressLib()
		{
			// The connection state is copied once here; later changes reach the library only if
			// other code updates it.
			ExpressLibWinForm expressLib = new ExpressLibWinForm();
			expressLib.SetConnectionState(CVEngine.Instance.ConnectionManager.Connected);
			// Using AppClientBinderController here creates the binder controller if it does not
			// exist yet.
			expressLib.GoToSheetEvent += AppClientBinderController.OnLinkSheet;
			expressLib.CloseBinderEvent += AppClientBinderController.OnCloseBinder;

			CVEngine.Instance.ExpressLib = expressLib;
		}

		/// <summary>
		/// Creates the five core controllers in a fixed order and hooks OnExit to application exit.
		/// Controllers that already exist are kept, so repeated calls create nothing new.
		/// </summary>
		public static void InitializeControllers()
		{
			System.Windows.Forms.Application.ApplicationExit += OnExit;

			CreateMainFormController();
			CreateSystemSettingsController();
			CreateUserPrefsController();
			CreateBinderController();
			CreateDataController();
		}

		/// <summary>
		/// Builds the main form and binder window manager and wires status and help events between
		/// them and the controllers. The help handler is given only to controllers already in the
		/// list, so a controller created later does not receive it.
		/// </summary>
		private static void Init()
		{
			// For now we have a single main form
			mainForm = new MainForm();
			binderWindowManager = new BinderWindowManager();
			MainForm.InitializeAutoCommit();

			// Make binder controller an observer of application item status changes
			AppClientBinderController.InitApplicationItemStatusEventHandler(
				binderWindowManager.OnUpdateBinderStatus);
			AppClientBinderController.InitApplicationItemStatusEventHandler(
				mainForm.AppTreeView.OnUpdateApplicationItemStatus);
			updateHelpEventHandler = MainForm.OnUpdateHelp;
			uiActivityCompletedHandler = MainForm.OnUIActivityCompleted;
			mainForm.AppTreeView.UIActivityCompletedEvent += uiActivityCompletedHandler;
			AppClientDataController.UIActivityCompletedEvent += uiActivityCompletedHandler;

			foreach (BaseController controller in controllers)
			{
				controller.InitUpdateHelpEventHandlers(updateHelpEventHandler);
			}
		}

		/// <summary>
		/// Restores each action's saved permission and invocation count from the user's settings,
		/// the reverse of OnExit. Only controllers already created are searched, so an entry is
		/// kept only if its action is found in one of them; all other entries are removed from the
		/// user's settings.
		/// </summary>
		private static void ApplyUserSettingsToActions()
		{
			InitializeControllers();

			SerializableDictionary<string, ActionUserSetting> actionUserSettings =
				CVEngine.Instance.CurrentUser.UserSettings.ActionUserSettings;

			if (actionUserSettings != null)
			{
				// Keys are collected first and removed afterwards, because the dictionary cannot
				// change while it is being enumerated.
				List<string> removeEntries = new List<string>();
				foreach (KeyValuePair<string, ActionUserSetting> pair in actionUserSettings)
				{
					ActionUserSetting actionUserSetting = pair.Value;

					BaseAction action = GetAction(pair.Key);
					if (action != null)
						action.SetUserSettings(actionUserSetting.HasPermission, actionUserSetting.TotalInvocations);
					else
						removeEntries.Add(pair.Key);
				}

				foreach (string key in removeEntries)
				{
					actionUserSettings.Remove(key);
				}
			}
		}

		/// <summary>
		/// Searches the controllers in creation order and returns the first match. It returns null
		/// when no controller has the ID, which relies on Actions returning null for an unknown
		/// key.
		/// </summary>
		private static BaseAction GetAction(string actionID)
		{
			BaseAction action = null;
			foreach (BaseController controller in controllers)
			{
				action = controller.Actions[actionID];
				if (action != null)
					return action;
			}

			return action;
		}

		private static void CreateMainFormController()
		{
			// All Create methods lock the same type object and check the field again inside the
			// lock, so concurrent first reads build only one instance and add it to the list once.
			lock (typeof(PrivaLiaAppClient))
			{
				if (appClientMainFormController == null)
				{
					appClientMainFormController = new AppClientMainFormController();
					appClientMainFormController.InitializeActions();
					controllers.Add(appClientMainFormController);
				}
			}
		}

		private static void CreateUserPrefsController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (appClientUserPrefsController == null)
				{
					appClientUserPrefsController = new AppClientUserPrefsController();
					appClientUserPrefsController.InitializeActions();
					controllers.Add(appClientUserPrefsController);
				}
			}
		}

		private static void CreateBinderController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (appClientBinderController == null)
				{
					appClientBinderController = new AppClientBinderController();
					appClientBinderController.InitializeActions();
					controllers.Add(appClientBinderController);
				}
			}
		}

		private static void CreateDataController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (appClientDataController == null)
				{
					appClientDataController = new AppClientDataController();
					appClientDataController.InitializeActions();
					controllers.Add(appClientDataController);
				}
			}
		}

		private static void CreateActivityController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (appClientActivityController == null)
				{
					appClientActivityController = new AppClientActivityController();
					appClientActivityController.InitializeActions();
					controllers.Add(appClientActivityController);
				}
			}
		}

		private static void CreateSystemSettingsController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (appClientSystemSettingsController == null)
				{
					appClientSystemSettingsController = new AppClientSystemSettingsController();
					appClientSystemSettingsController.InitializeActions();
					controllers.Add(appClientSystemSettingsController);
				}
			}
		}

		private static void CreateSecurityController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (securityController == null)
				{
					securityController = new AppClientSecurityController();
					securityController.InitializeActions();
					controllers.Add(securityController);
				}
			}
		}

		private static void CreateSchemaController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (schemaController == null)
				{
					schemaController = new AppClientSchemaController();
					schemaController.InitializeActions();
					controllers.Add(schemaController);
				}
			}
		}

		private static void CreateDocumentManagementController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (documentManagementController == null)
				{
					documentManagementController = new AppClientDocumentManagementController();
					documentManagementController.InitializeActions();
					controllers.Add(documentManagementController);
				}
			}
		}

		private static void CreateRulesEngineController()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (rulesEngineController == null)
				{
					rulesEngineController = new AppClientRulesEngineController();
					rulesEngineController.InitializeActions();
					controllers.Add(rulesEngineController);
				}
			}
		}

		private static void CreateUpdateManager()
		{
			lock (typeof(PrivaLiaAppClient))
			{
				if (updateManager == null)
				{
					updateManager = new AppUpdateManager();
				}
			}
		}

		/// <summary>
		/// Copies every action's permission and invocation count into the user's action settings,
		/// adding an entry for actions not seen before, then saves modified configuration settings.
		/// It assumes a signed-in user.
		/// </summary>
		private static void OnExit(object sender, EventArgs e)
		{
			// Transfer action preferences to the user settings
			SerializableDictionary<string, ActionUserSetting> actionUserSettings =
				CVEngine.Instance.CurrentUser.UserSettings.ActionUserSettings;

			foreach (BaseController controller in controllers)
			{
				foreach (BaseAction action in controller.Actions.Values)
				{
					ActionUserSetting actionUserSetting;
					if (actionUserSettings.ContainsKey(action.ID))
						actionUserSetting = actionUserSettings[action.ID];
					else
					{
						actionUserSetting = new ActionUserSetting();
						actionUserSettings.Add(action.ID, actionUserSetting);
					}

					actionUserSetting.HasPermission = action.HasPermission;
					actionUserSetting.TotalInvocations = action.TotalInvocations;
				}
			}

			PrivaLiaConfigurationManager.Save(ConfigurationSaveMode.Modified);
		}

		/// <summary>
		/// Shows and optionally reports an error according to the user's error setting, then copies
		/// error context to the clipboard whether or not the user was notified.
		/// </summary>
		private static void OnApplicationError(object sender, NotifyErrorEventArgs args)
		{
			// Avoid infinite errors
			if (handlingError)
				return;

			handlingError = true;
			try
			{
				if (args.EventInfo.ShouldNotifyUser)
				{
					string message = Resource.String("Error.DisplayMessage", args.EventInfo.Message, Environment.NewLine);
					// Checks the field rather than the property, so handling an error never
					// creates the preferences controller. With no controller or no UI settings the
					// action is None and only the clipboard copy happens.
					ApplicationErrorAction action = appClientUserPrefsController == null ||
						UISettings == null ? ApplicationErrorAction.None : UISettings.ErrorAction;

					switch (action)
					{
						case ApplicationErrorAction.DisplayMessage:
							MessageBox.Show(message, Resource.String("Error.ApplicationError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							break;
						case ApplicationErrorAction.DisplayMessageAndNotify:
							MessageBox.Show(message, Resource.String("Error.ApplicationError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						
							string userName = CVEngine.Instance.CurrentUser == null ? string.Empty :
								CVEngine.Instance.CurrentUser.Name;
							
							// The notification carries the user name, the local time in full
							// date-time format, the message and the call stack.
							CVEngine.Instance.SendServerNotification(Resource.String("Error.Email.Subject"),
								Resource.String("Error.Email.Body", new[] { userName, DateTime.Now.ToString("F"), Environment.NewLine,
									args.EventInfo.Message, Environment.NewLine, args.EventInfo.CallStack }));
							break;
					}
				}

				// Copy the error context to the clipboard
				CopyContextToClipboard(args.EventInfo.Message, args.EventInfo.CallStack);
			}
			finally
			{
				// Don't let error handling cause a deadlock.  
				handlingError = false;
			}
		}

		/// <summary>
		/// The command-line flag forces first use. Otherwise the config "firstuse" value decides,
		/// and an empty or missing value means false. bool.Parse throws on a value other than true
		/// or false, and Main's catch block shows that exception.
		/// </summary>
		private static bool DetermineIfFirstUse()
		{
			string firstUse = PrivaLiaConfigurationManager.AppSettings.Settings["firstuse"] != null ?
				PrivaLiaConfigurationManager.AppSettings.Settings["firstuse"].Value : string.Empty;

			bool isFirstUseFromConfigFile = false;
			if (!string.IsNullOrEmpty(firstUse))
			{
				isFirstUseFromConfigFile = bool.Parse(firstUse);
			}

			if (!commandLine.IsFirstTimeUse)
			{
				return isFirstUseFromConfigFile;
			}
			else
				return true;
		}

		#endregion

		/// <summary>
		/// With the repository disabled this returns true and an empty task ID. With it enabled it
		/// returns false only when the user has no current task ID.
		/// </summary>
		public static bool PromptForTaskId(out string taskId)
		{
			taskId = string.Empty;

			if (CVEngine.Instance.IsRepositoryEnabled)
			{
				RecentTaskNumbers recentTaskNumbers = CVEngine.Instance.CurrentUser.RecentTaskNumbers;
				taskId = recentTaskNumbers.GetCurrentTaskID();
				if (StringEval.IsEmpty(taskId))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Order matters here: UI settings go to the controllers first, then action settings, which
		/// also creates the core controllers, and Init runs last so its help handlers reach those
		/// controllers.
		/// </summary>
		public static void InitializeDesktopUI()
		{
			AppClientDataController.UISettings = UserPrefsController.UISettings;
			AppClientDocumentManagementController.UISettings = UserPrefsController.UISettings;
			ApplyUserSettingsToActions();
			Init();
		}

		/// <summary>
		/// Reads the field, not the property, so it never creates the data controller; the
		/// controller must already exist.
		/// </summary>
		public static DBNavItemCollection GetNavItems()
		{
			return appClientDataController.DBNavItemCollection;
		}

		// Load the states of any Binders / Reports, Maps, and Favorites that were open in the previous session. 
		public static void LoadApplicationLayout()
		{
			// Nothing is restored when the saved state is None. Dashboard reopens favorites,
			// SingleBinder reopens the dashboard binder, and any other state restores binder,
			// bookmark and navigation layouts.
			if (UISettings.LayoutState != LayoutState.None)
			{
				loadingLayoutInProgress = true;
                
	            if (UISettings.LayoutState == LayoutState.Dashboard)
					MainForm.AppTreeView.OpenFavorites();
	            else if (UISettings.LayoutState == LayoutState.SingleBinder)
					AppClientBinderController.OpenDashboardBinderAction.Invoke();
				else
				{
					Binder binder = AppClientBinderController.SetBinderLayoutSettings(UISettings.BinderLayoutSettings);
					CVSnapshot snapshot = AppClientBinderController.SetBookmarkLayoutSettings(UISettings.BookmarkLayoutSettings);
					AppClientDataController.SetNavigationLayoutSettings(UISettings.NavigationLayoutSettings);

					// A restored binder takes precedence; the bookmark snapshot is loaded only
					// when no binder came back.
					if (binder != null)
						MainForm.SetCurrentBinder(binder);
					else if (snapshot != null)
					{
						AppClientBinderController.SetCurrentSnapshot(snapshot);
						AppClientBinderController.LoadSnapshot();
					}
				}

				loadingLayoutInProgress = false;
			}
		}

		public static bool IsActiveSheetInBinder(SheetBase sheet)
		{
			// These lookups use the binder window manager, so they need Init to have run.
			return binderWindowManager.IsActiveSheetInBinder(sheet);
		}

		public static SheetBase GetActiveSheet()
		{
			return binderWindowManager.GetActiveSheet();
		}

		public static Binder GetActiveBinder()
		{
			SheetBase sheet = GetActiveSheet();
			return sheet != null ? AppClientBinderController.GetBinderForSheet(sheet) : null;
		}

		public static List<BinderLayoutSetting> GetBinderLayoutSettings(LayoutState layoutState)
		{
			return binderWindowManager.GetBinderLayoutSettings(layoutState);
		}
		
		public static List<BookmarkLayoutSetting> GetBookmarkLayoutSettings(LayoutState layoutState)
		{
			return binderWindowManager.GetBookmarkLayoutSettings(layoutState);
		}

		public static List<NavigationLayoutSetting> GetNavigationLayoutSettings(LayoutState layoutState)
		{
			return MainForm.NavPanel.GetNavigationLayoutSettings(layoutState);
		}

		/// <summary>
		/// Asks the server whether an installer newer than this build exists and, if so, downloads
		/// it into an Install folder beside the executable. Returns true only when the download
		/// dialog ends with OK, which leaves desktopUpdateInProgress set for Main. Product errors
		/// are shown, other errors are logged, and both return false.
		/// </summary>
		public static bool CheckForDesktopUpdate()
		{
			// Since the last desktop version number has no meaning, we get the version from current
			// assembly and strip the revision field to compare versions
			string strVersion = StringUtil.GetStringBeforeLast(ReflectionUtil.GetCallerAssemblyVersion().ToString(), ".");
			try
			{
				// Check for desktop update executable to download
				if (CVEngine.Instance.CheckForDesktopUpdate(strVersion, ref msiInstallerUrl))
				{
					// Decrypt string
					msiInstallerUrl = WebServiceUtil.DecryptFromTransmissionDK(msiInstallerUrl);

					// Create install directory name from desktop executable directory
					msiLocalInstallDir = Path.Combine(System.Windows.Forms.Application.StartupPath, "Install");

					// The flag is set before the download starts and then overwritten with the
					// dialog's result.
					if (StringEval.HasValue(msiInstallerUrl) && StringEval.HasValue(msiLocalInstallDir))
					{
						// Set flag to indicate that update is in progress
						desktopUpdateInProgress = true;

						// If install directory does not exist, create it.
						if (!Directory.Exists(msiLocalInstallDir)) 
							Directory.CreateDirectory(msiLocalInstallDir);

						// The local file keeps the file name from the installer URL; Main later
						// uses the same name to start msiexec.
						FileID fileID = new FileID(msiInstallerUrl);
						string msiFile = fileID.GetFilePart();

						// Open the update dialog
						DownloadDesktopDialog down = new DownloadDesktopDialog(msiInstallerUrl, Path.Combine(msiLocalInstallDir, msiFile));
						// A download that failed leaves no installer: the current desktop goes on.
						desktopUpdateInProgress = down.ShowDialog() == DialogResult.OK;
						
						return desktopUpdateInProgress;
					}
				}
			}
			catch (PrivaLiaException e)
			{
				MessageBox.Show(e.Message);
			}
			catch (Exception e)
			{
				AppClientMessages.Error(e, e.Message);
			}
			
			return false;
		}

		public static string ChangePassword(string oldPassword, string newPassword)
		{
			// Always changes the password of the signed-in user, never of any other account.
			return CVEngine.Instance.ChangePassword(CVEngine.Instance.CurrentUser.Name, oldPassword, newPassword, string.Empty);
		}

		/// <summary>
		/// Builds a plain-text report of user, environment, current binder and sheet, server
		/// connection, error and call stack, then puts it on the clipboard. It does nothing without
		/// an engine, and any failure, including clipboard access, is swallowed.
		/// </summary>
		public static void CopyContextToClipboard(string errorMessage, string callStack)
		{
			try
			{
				if (CVEngine.Instance == null)
					return;

				StringBuilder errorInfo = new StringBuilder();

				if (CVEngine.Instance.IsAuthenticated)
				{
					errorInfo.AppendLine("PrivaLia User: " + CVEngine.Instance.CurrentUser.Name);
				}
				errorInfo.AppendLine("Environment: " + CVEngine.Instance.EnvironmentDisplayName);
				string currentBinderName = string.Empty, currentBinderObjectName = string.Empty;
				string currentSheetName = string.Empty, currentSheetObjectName = string.Empty;
				// AppClientBinderController creates the binder controller if it does not exist
				// yet.
				if (AppClientBinderController.CurrentBinder != null)
				{
					currentBinderName = AppClientBinderController.CurrentBinder.Name;
					currentBinderObjectName = AppClientBinderController.CurrentBinder.ObjectName;
					// The object name is shown in parentheses only when it differs, for example
					// "Current Binder: Orders (OrderBinder)".
					if (currentBinderName != currentBinderObjectName)
						errorInfo.AppendLine($"Current Binder: {currentBinderName} ({currentBinderObjectName})");
					else
						errorInfo.AppendLine("Current Binder: " + currentBinderName);

					if (AppClientBinderController.CurrentSheet != null)
					{
						currentSheetName = AppClientBinderController.CurrentSheet.Name;
						currentSheetObjectName = AppClientBinderController.CurrentSheet.ObjectName;
					}
					else if (AppClientBinderController.CurrentReport != null)
						currentSheetName = AppClientBinderController.CurrentReport.Name;

					if (!string.IsNullOrEmpty(currentSheetName))
					{
						if (currentSheetName != currentSheetObjectName)
							errorInfo.AppendLine($"Current Sheet: {currentSheetName} ({currentSheetObjectName})");
						else
							errorInfo.AppendLine("Current Sheet: " + currentSheetName);
					}
				}

				if (CVEngine.Instance.ConnectionManager != null)
				{
					errorInfo.AppendLine("AppServer Host: " + CVEngine.Instance.ConnectionManager.HostName);
					errorInfo.AppendLine("AppServer Port: " + CVEngine.Instance.ConnectionManager.Port);
					errorInfo.AppendLine("ConnectionState: " + CVEngine.Instance.ConnectionManager.ConnectionState);
				}
				if (!string.IsNullOrEmpty(errorMessage))
				{
					errorInfo.AppendLine("Error: " + errorMessage);
				}

				if (!string.IsNullOrEmpty(callStack))
				{
					errorInfo.AppendLine("CallStack: ");
					errorInfo.AppendLine(callStack);
				}

				Clipboard.SetText(errorInfo.ToString());
			}
			catch
			{
				// If this fails, there is not anything we can do to recover
			}
		}
	}
}
