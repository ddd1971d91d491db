using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using PrivaLia.DB;
using PrivaLia.DB.Core;
using PrivaLia.Utility;
using PrivaLia.EventArguments;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.DB.Schema;
using PrivaLia.Admin;
using PrivaLia.Application;
using PrivaLia.Application.UserManagement;
using PrivaLia.Application.BooleanRuleSystem;
using PrivaLia.Application.SearchManagement;
using PrivaLia.Application.SchemaManagement;
using PrivaLia.Debug;
using PrivaLia.AppSpecification;
using PrivaLia.Resource;
using PrivaLia.WinFormCore;
using PrivaLia.WinFormCore.Script;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// Checks the server for newer assemblies and settings, buffers what it finds in
	/// updateParameters, and applies the buffer in UpdateApplication. The timer callback runs on a
	/// thread-pool thread, so UI work must be marshalled to the main form.
	/// </summary>
	public class AppUpdateManager
	{
		private ApplicationUpdateParameters updateParameters = new ApplicationUpdateParameters();
		/// <summary>
		/// Held while the buffer is filled (timer thread) and while it is applied (UI thread).
		/// </summary>
		private readonly object updateLock = new object();
		/// <summary>
		/// 1 while a timer check runs: a tick that comes meanwhile is skipped.
		/// </summary>
		private int checkRunning;
		/// <summary>
		/// 600000 ms is 10 minutes. This only sets the spacing of update checks; the timer itself
		/// fires on the message interval.
		/// </summary>
		private const int CheckUpdatesTimerInterval = 600000; // currently configured to 10 minutes
		/// <summary>
		/// 180000 ms is 3 minutes, and it is the real timer period. Updates are checked on roughly
		/// every fourth tick, because 10 minutes of spacing needs the ticks at 0, 3, 6, 9 and 12
		/// minutes.
		/// </summary>
		private const long CheckMessagesTimerInterval = 180000; // 3 minutes
		private System.Threading.Timer checkForUpdatesTimer;

		private bool expressionUpdateAvailable;
		private bool applicationUpdateAvailable;
		private long nextCheckForUpdates;

		private bool firstCall = true;
		private MultiLineMessageBox messageBox;

		public bool IsUpdateAvailable
		{
			get
			{
				// Any buffered non-null setting counts as pending. UpdateApplication nulls these
				// fields after applying them, so the flag drops back to false.
				return expressionUpdateAvailable || applicationUpdateAvailable || updateParameters.schema != null ||
					updateParameters.searches != null || updateParameters.user != null || updateParameters.rules != null || updateParameters.applicationSettings != null;
			}
		}

		/// <summary>
		/// With assembliesOnly true, firstCall stays set, so the first timer check still seeds
		/// every settings date from the live objects.
		/// </summary>
		public void InitializeOnStartup(bool forceUpdate)
		{
			if (forceUpdate)
			{
				CheckForUpdates(true, false, true); // force assemblies
			}
			else
			{
				CheckForUpdates(false, false, true); // check assemblies only
			}
			// Get the new assembles if didn't get them fetched above.
			// For expressions, if we already have the assembly, * something happens that it needs to 
			// be fetched again(either compiled if expression or from server for application) *
			if (forceUpdate || applicationUpdateAvailable)
			{
				CVEngine.Instance.GetApplicationAssembly(true);
			}
			if (forceUpdate || expressionUpdateAvailable)
			{
				CVEngine.Instance.GetExpressionsAssembly(true);
			}
			// Reset only after both assemblies have been loaded. The last-modified dates are taken
			// from the engine so later checks compare against what is now loaded.
			applicationUpdateAvailable = false;
			expressionUpdateAvailable = false;
			updateParameters.expressionDllModified = CVEngine.Instance.ExpressionLibraryDate;
			updateParameters.applicationDllModified = CVEngine.Instance.ApplicationLibraryDate;
		}

		public void StartUpdateTimer()
		{
			// Creates the timer only once; a second call while it is running does nothing. The
			// first tick comes after 3 minutes, not at once.
			if(checkForUpdatesTimer == null)
				checkForUpdatesTimer = new System.Threading.Timer(OnCheckForUpdates, null, CheckMessagesTimerInterval, CheckMessagesTimerInterval);
		}

		public void StopTimer()
		{
			if (checkForUpdatesTimer != null)
			{
				checkForUpdatesTimer.Dispose();
				checkForUpdatesTimer = null;
			}
		}

		/// <summary>
		/// Perform the update of the application
		/// </summary>
		/// <param name="forceUpdate">Force update of all the application components regardless of local timestamp</param>
		public void UpdateApplication(bool forceUpdate, bool clearData)
		{
			//On Force update, UI has warned closing any documents the user has open
			if (forceUpdate || IsUpdateAvailable)
			{
				// Open documents are closed before any component is swapped, so no open binder
				// keeps using old schema, rules or assemblies.
				CloseAllDocuments();
				PrivaLiaAppClient.AppClientDataController.ReloadFilterCollection();
			}

			if (forceUpdate)
			{
				// no update available detected so do a force update
				CheckForUpdates(true, true, false);
			}

			// Evaluated again after the forced check above, so settings fetched by that call are
			// applied here.
			// The timer's check fills the buffer on another thread: it waits while the buffer is applied
			// and cleared, so nothing it fetches is cleared unapplied.
			lock (updateLock)
			{
				if (IsUpdateAvailable)
				{
					if (forceUpdate || expressionUpdateAvailable)
					{
						CVEngine.Instance.GetExpressionsAssembly(true);
						expressionUpdateAvailable = false;
						updateParameters.expressionDllModified = CVEngine.Instance.ExpressionLibraryDate;
					}

					if (forceUpdate || applicationUpdateAvailable)
					{
						CVEngine.Instance.GetApplicationAssembly(true);
						PrivaLiaAppClient.UpdateHostsAndPortsConfig();
						applicationUpdateAvailable = false;
						updateParameters.applicationDllModified = CVEngine.Instance.ApplicationLibraryDate;
						// notify the UI so that the new assembly is loaded and used
						PrivaLiaAppClient.AppClientMainFormController.UpdateClientAppComponents();
					}

					// A schema change or clearData drops all cached data, because cached rows may no
					// longer fit the new schema. The holiday table is then fetched again.
					if (updateParameters.schema != null || clearData)
					{
						// clear all the data
						PrivaLiaAppClient.AppClientDataController.DataEngine.ClearData(true);
						// fetch the holiday table data
						PrivaLiaAppClient.AppClientDataController.FetchHolidayTableData();
					}

					// copy from the fetched updated parameters into the schema for the client
					if (updateParameters.schema != null)
					{
						SchemaManager.Schema = CVEngine.Instance.Cache.GetDBSchema();
					}

					if (updateParameters.user != null)
					{
						// save user settings
						long regionId;
						// The current user's settings are saved before the object is replaced by the
						// one from the server.
						CVEngine.Instance.SaveUserSettings(CVEngine.Instance.CurrentUser, string.Empty, out regionId, string.Empty);
						// copy the user changes
						CVEngine.Instance.CurrentUser = updateParameters.user;
					}
					// DB Searches are handled in a seperate call b/c we want to keep the currently open forms if
					// only the searches were updated
					if (updateParameters.searches != null)
					{
						// copy from the fetched updated parameters into the schema for the client
						PrivaLiaAppClient.AppClientDataController.DBNavItemCollection = updateParameters.searches;
					}

					if (updateParameters.rules != null)
					{
						// copy from the fetched updated parameters into the rules engine for the client
						CVEngine.Instance.RulesEngine.Initialize(updateParameters.rulesDate,
							updateParameters.rules, updateParameters.conditions, updateParameters.outcomes);
					}

					if (updateParameters.applicationSettings != null)
					{
						// copy from the fetched updated parameters into the client app settings
						CVEngine.Instance.ApplicationSettings = updateParameters.applicationSettings;
					}

					// clear out the new settings in case there was an error updating the DLL's
					// if they aren't cleared out here, next time the selected settings won't
					// be merged into the client.
					updateParameters.user = null;
					// Every buffered field is nulled so IsUpdateAvailable goes false. The dates stay,
					// so the next check compares against the applied versions.
					updateParameters.rules = null;
					updateParameters.conditions = null;
					updateParameters.outcomes = null;
					updateParameters.searches = null;
					updateParameters.applicationSettings = null;
					updateParameters.schema = null;

					// MainForm can be null, for example when no main window exists yet; in that case
					// the catalog and layout refresh is skipped.
					if (PrivaLiaAppClient.MainForm != null)
					{
						// update the catalog if necesssary
						PrivaLiaAppClient.MainForm.AppTreeView.InitializeCatalogGroups();
						PrivaLiaAppClient.LoadApplicationLayout();
					}
				}
			}
		}

		public void CloseAllDocuments()
		{
			// BUG FIX for 15251 PTS: use actions b/c will be doing spotchecks for binders.
			PrivaLiaAppClient.AppClientBinderController.CloseAllAction.Invoke();
			PrivaLiaAppClient.AppClientDataController.CloseAllSearchesAction.Invoke();
			PrivaLiaAppClient.MainForm?.CloseNavPanel();
		}
		
		/// <summary>
		/// Executed from timer.
		/// </summary>
		private void OnCheckForUpdates(object state)
		{
			if (Interlocked.Exchange(ref checkRunning, 1) == 1)
			{
				return;
			}
			try
			{
				// The 10-minute spacing is measured in ticks from the end of the last check, so a
				// slow check pushes the next one later. The first tick always checks because
				// nextCheckForUpdates starts at 0.
				if( DateTime.Now.Ticks > nextCheckForUpdates )
				{
					CheckForUpdates( false, false, false );
					nextCheckForUpdates = DateTime.Now.Ticks + TimeSpan.FromMilliseconds( CheckUpdatesTimerInterval ).Ticks;
				}
				CheckForMessages();
			}
			catch ( Exception ex )
			{
				AppClientInstrumentor.AppClientMessages.Error( ex );
			}
			finally
			{
				checkRunning = 0;
			}
		}

		private void CheckForMessages()
		{
			// check any message forwards
			string message = CVEngine.Instance.CheckForMessages();
			if (!string.IsNullOrEmpty(message))
			{
				// have message
				MainForm mainForm = PrivaLiaAppClient.MainForm; 
				// must invoke to display message
				mainForm.BeginInvoke( (MethodInvoker) delegate
				{
					if (messageBox != null && messageBox.Visible)
					{
						// update message
						messageBox.AppendMessage( message );
					}
					else
					{
						// create message box
						messageBox = MultiLineMessageBox.ShowModelessMessage( 
							PrivaLiaAppClient.MainForm, message, "PrivaLia Alert", 450, 200 );
					}
				} );
			}
		}

		// check for updated expressions
		private void CheckForUpdates( bool forceAssemblies, bool forceSettings, bool assembliesOnly )
		{
			// expression updates
			ApplicationUpdateParameters parameters = new ApplicationUpdateParameters();
			parameters.assembliesOnly = assembliesOnly;
			if (forceAssemblies)
			{
				parameters.applicationDllModified = DateTime.MinValue;
				parameters.expressionDllModified = DateTime.MinValue;
			}
			else
			{
				// Until a library date is kept here, the engine's library dates are used.
				if (updateParameters.applicationDllModified == DateTime.MinValue)
				{
					parameters.applicationDllModified = CVEngine.Instance.ApplicationLibraryDate;
					parameters.expressionDllModified = CVEngine.Instance.ExpressionLibraryDate;
				}
				else
				{
					parameters.applicationDllModified = updateParameters.applicationDllModified;
					parameters.expressionDllModified = updateParameters.expressionDllModified;				
				}
			}
			if (forceSettings)
			{
				parameters.schemaDate = DateTime.MinValue;
				parameters.userDate = DateTime.MinValue;
				parameters.rulesDate = DateTime.MinValue;
				parameters.searchesDate = DateTime.MinValue;
				parameters.applicationSettingsDate = DateTime.MinValue;
			}
			else
			{
				// On the first full check the dates come from what is already loaded, or MinValue
				// where nothing is loaded. After that they come from the buffered dates, which
				// stay current after an apply.
				if (firstCall)
				{
					// first call when we need to initialize dates
					parameters.schemaDate = SchemaManager.Schema != null
						? SchemaManager.Schema.TimeStamp
						: DateTime.MinValue;
					parameters.userDate = CVEngine.Instance.CurrentUser != null
						? CVEngine.Instance.CurrentUser.TimeStamp
						: DateTime.MinValue;
					parameters.rulesDate = CVEngine.Instance.RulesEngine != null
						? CVEngine.Instance.RulesEngine.TimeStamp
						: DateTime.MinValue;
					parameters.searchesDate = PrivaLiaAppClient.AppClientDataController.DBNavItemCollection != null
						? PrivaLiaAppClient.AppClientDataController.DBNavItemCollection.TimeStamp
						: DateTime.MinValue;
					parameters.applicationSettingsDate = CVEngine.Instance.ApplicationSettings != null
						? CVEngine.Instance.ApplicationSettings.TimeStamp
						: DateTime.MinValue;
				}
				else
				{
					parameters.schemaDate = updateParameters.schemaDate;
					parameters.userDate = updateParameters.userDate;
					parameters.rulesDate = updateParameters.rulesDate;
					parameters.searchesDate = updateParameters.searchesDate;
					parameters.applicationSettingsDate = updateParameters.applicationSettingsDate;
				}
			}

			// The server may change the dates in parameters, and may fill the components, so it is
			// passed by ref.
			List<SerializableFile> files = CVEngine.Instance.CheckForApplicationUpdates(ref parameters);
			if (files != null)
			{
				foreach (SerializableFile file in files)
				{
					// File names are compared without regard to case. Only these two assemblies
					// raise the update flags.
					if (StringEval.IsEqualNoCase(file.FileName, "PrivaLia.Expressions.dll"))
					{
						expressionUpdateAvailable = true;
					}
					if (StringEval.IsEqualNoCase(file.FileName, "PrivaLia.Application.dll"))
					{
						applicationUpdateAvailable = true;
					}
				}
			}
			// The buffer is filled under the lock that UpdateApplication applies it under.
			lock (updateLock)
			{
				// On the first call everything is copied, including nulls, to seed the dates. After
				// that, a null component means nothing changed, so the pending buffer is kept.
				if (firstCall || parameters.rules != null)
				{
					// copy the new rules
					updateParameters.rules = parameters.rules;
					updateParameters.rulesDate = parameters.rulesDate;
					updateParameters.outcomes = parameters.outcomes;
					updateParameters.conditions = parameters.conditions;
				}
				if (firstCall || parameters.user != null)
				{
					// copy the new user
					updateParameters.user = parameters.user;
					updateParameters.userDate = parameters.userDate;
				}
				if (firstCall || parameters.searches != null)
				{
					// copy the new searches
					updateParameters.searches = parameters.searches;
					updateParameters.searchesDate = parameters.searchesDate;
				}
				if (firstCall || parameters.schema != null)
				{
					// copy the new schema
					updateParameters.schema = parameters.schema;
					updateParameters.schemaDate = parameters.schemaDate;
				}
				if (firstCall || parameters.applicationSettings != null)
				{
					// copy the new app settings
					updateParameters.applicationSettings = parameters.applicationSettings;
					updateParameters.applicationSettingsDate = parameters.applicationSettingsDate;
				}
				// A startup check with assembliesOnly leaves firstCall set, so the settings dates
				// still get seeded on the next call.
				if (!assembliesOnly)
				{
					// clear first call flag
					firstCall = false;
				}
			}
		}
	}
}
