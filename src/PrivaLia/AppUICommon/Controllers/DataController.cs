using PrivaLia.Application;
using PrivaLia.Application.Expressions.ExpressionManager;
using PrivaLia.Application.Navigation;
using PrivaLia.AppEngine.BusinessDomain;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.Cache;
using PrivaLia.AppSpec;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUIWinForm;
using PrivaLia.DB;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema;
using PrivaLia.DB.Schema.DB;
using PrivaLia.DB.Transaction;
using PrivaLia.EventArguments;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the data: the client's data store and context, the navigation items (searches,
	/// lists, bookmarks) the user works on, commits, and the edit, record and navigation actions.
	/// Dialogs, pickers and messages are the program's: it implements the abstract members.
	/// </summary>
	public abstract class DataController : BaseController
	{
		/// <summary>The file the data store is cached in, in the user's cache.</summary>
		private const string FormsDataFileName = "FormsDS.xml";

		/// <summary>The table of holidays the date calculations use, when the schema has one.</summary>
		public const string HolidayTableName = "GNHoliday";

		private readonly DataEngine dataEngine;
		private readonly ContextEngine contextEngine;
		private readonly BackgroundWorker searchBackgroundWorker = new BackgroundWorker();
		private readonly ArrayList pendingDataList = new ArrayList();
		private AppFilterCollection filterCollection;
		private BaseAction openSearchAction;
		private BaseAction openSearchDefaultsAction;
		private BaseAction openListAction;
		private BaseAction closeSearchAction;
		private BaseAction closeListAction;
		private BaseAction deleteSearchAction;
		private BaseAction closeAllSearchesAction;
		private BaseAction commitDataAction;
		private BaseAction rejectChangesAction;
		private BaseAction driveContextFromSnapshotAction;
		private BaseAction cutTextAction;
		private BaseAction copyTextAction;
		private BaseAction pasteTextAction;
		private BaseAction cutRecordAction;
		private BaseAction copyRecordAction;
		private BaseAction copyRecordWithChildrenAction;
		private BaseAction pasteRecordAction;
		private BaseAction duplicateRecordAction;

		/// <summary>
		/// Raised when changes are to be committed automatically.
		/// </summary>
		public event AutoCommitEventHandler AutoCommitEvent;

		/// <summary>
		/// Raised with a message about the state of the data.
		/// </summary>
		public event EventHandler<DataStatusEventArgs> DataStatusEvent;

		/// <summary>
		/// Raised when a user activity (search, commit...) has completed.
		/// </summary>
		public event UIActivityCompletedHandler UIActivityCompletedEvent;

		/// <summary>
		/// Raised when the navigation catalogs change (UserRefreshedNavCatalogs).
		/// </summary>
		public event UpdateUISettingsEventHandler UpdateAppCatalogUISettingsEvent;

		/// <summary>
		/// Creates the controller over the engine's data store and context engine; commit conflicts go to
		/// NotifyUserOfConflicts.
		/// </summary>
		protected DataController()
		{
			dataEngine = CVEngine.Instance.DataEngine;
			contextEngine = CVEngine.Instance.ContextEngine;
			searchBackgroundWorker.WorkerReportsProgress = true;
			dataEngine.CommitErrorEvent += NotifyUserOfConflicts;
		}

		#region State

		/// <summary>
		/// The client's data store.
		/// </summary>
		public DataEngine DataEngine
		{
			get { return dataEngine; }
		}

		/// <summary>
		/// The data context (the current record of each table) over the data store.
		/// </summary>
		public ContextEngine ContextEngine
		{
			get { return contextEngine; }
		}

		/// <summary>
		/// The data the sheets show and edit.
		/// </summary>
		public DataSetCV FormsDS
		{
			get { return dataEngine.FormsDS; }
		}

		/// <summary>
		/// The database schema.
		/// </summary>
		public DBSchema Schema
		{
			get { return SchemaManager.Schema; }
		}

		/// <summary>
		/// Runs searches in the background and reports their progress.
		/// </summary>
		public BackgroundWorker SearchBackgroundWorker
		{
			get { return searchBackgroundWorker; }
		}

		/// <summary>
		/// The changes waiting to be committed, as shown in the pending data panel.
		/// </summary>
		public ArrayList PendingDataList
		{
			get { return pendingDataList; }
		}

		/// <summary>
		/// The searches and lists of the application.
		/// </summary>
		public DBNavItemCollection DBNavItemCollection { get; set; }

		/// <summary>
		/// The application's filters (from the application assembly), read on first use.
		/// </summary>
		public AppFilterCollection FilterCollection
		{
			get
			{
				if (filterCollection == null)
				{
					filterCollection = GetFilterCollection();
				}
				return filterCollection;
			}
		}

		/// <summary>
		/// The search the user works on.
		/// </summary>
		public CVSearch CurrentSearch { get; set; }

		/// <summary>
		/// The list the user works on.
		/// </summary>
		public CVList CurrentList { get; set; }

		/// <summary>
		/// The navigation item selected in the navigation panel.
		/// </summary>
		public CVNavItem CurrentNavItem { get; private set; }

		/// <summary>
		/// The bookmark whose context the user works in.
		/// </summary>
		public CVSnapshot CurrentSnapshot { get; set; }

		/// <summary>
		/// The search criteria's filter (taken from a sheet).
		/// </summary>
		public string Filter { get; set; }

		/// <summary>
		/// The search criteria's primary table (taken from a sheet).
		/// </summary>
		public string PrimaryTable { get; set; }

		/// <summary>
		/// The search criteria's related tables (taken from a sheet).
		/// </summary>
		public StringCollection RelatedTables { get; set; }

		#endregion

		#region Actions

		/// <summary>Opens the current search in the navigation.</summary>
		public BaseAction OpenSearchAction { get { return openSearchAction; } }

		/// <summary>Opens the current search with its default criteria.</summary>
		public BaseAction OpenSearchDefaultsAction { get { return openSearchDefaultsAction; } }

		/// <summary>Opens the current list in the navigation.</summary>
		public BaseAction OpenListAction { get { return openListAction; } }

		/// <summary>Closes the current search.</summary>
		public BaseAction CloseSearchAction { get { return closeSearchAction; } }

		/// <summary>Closes the current list.</summary>
		public BaseAction CloseListAction { get { return closeListAction; } }

		/// <summary>Deletes the current (saved) search.</summary>
		public BaseAction DeleteSearchAction { get { return deleteSearchAction; } }

		/// <summary>Closes every search.</summary>
		public BaseAction CloseAllSearchesAction { get { return closeAllSearchesAction; } }

		/// <summary>Commits the pending changes.</summary>
		public BaseAction CommitDataAction { get { return commitDataAction; } }

		/// <summary>Discards the pending changes.</summary>
		public BaseAction RejectChangesAction { get { return rejectChangesAction; } }

		/// <summary>Moves the context to the current bookmark's.</summary>
		public BaseAction DriveContextFromSnapshotAction { get { return driveContextFromSnapshotAction; } }

		/// <summary>Cuts the selected text of the focused box.</summary>
		public BaseAction CutTextAction { get { return cutTextAction; } }

		/// <summary>Copies the selected text of the focused box.</summary>
		public BaseAction CopyTextAction { get { return copyTextAction; } }

		/// <summary>Pastes text into the focused box.</summary>
		public BaseAction PasteTextAction { get { return pasteTextAction; } }

		/// <summary>Cuts the current record of the focused table.</summary>
		public BaseAction CutRecordAction { get { return cutRecordAction; } }

		/// <summary>Copies the current record of the focused table.</summary>
		public BaseAction CopyRecordAction { get { return copyRecordAction; } }

		/// <summary>Copies the current record of the focused table with its child records.</summary>
		public BaseAction CopyRecordWithChildrenAction { get { return copyRecordWithChildrenAction; } }

		/// <summary>Pastes the copied records.</summary>
		public BaseAction PasteRecordAction { get { return pasteRecordAction; } }

		/// <summary>Duplicates the current record of the focused table.</summary>
		public BaseAction DuplicateRecordAction { get { return duplicateRecordAction; } }

		#endregion

		/// <summary>
		/// Creates the navigation, commit, edit and record actions.
		/// </summary>
		public override void InitializeActions()
		{
			base.InitializeActions();
			openSearchAction = new ControllerAction(this, ActionNameCategory.OpenSearch, "Open Search",
				OpenSearch, () => CurrentApplicationItem is CVSearch || CurrentSearch != null);
			openSearchDefaultsAction = new ControllerAction(this, ActionNameCategory.OpenSearchDefaults, "Open Search With Defaults",
				OpenSearchDefaults, () => CurrentApplicationItem is CVSearch || CurrentSearch != null);
			openListAction = new ControllerAction(this, ActionNameCategory.OpenList, "Open List",
				OpenList, () => CurrentApplicationItem is CVList || CurrentList != null);
			closeSearchAction = new ControllerAction(this, ActionNameCategory.CloseSearch, "Close Search",
				UnloadSearch, () => CurrentSearch != null);
			closeListAction = new ControllerAction(this, ActionNameCategory.CloseList, "Close List",
				UnloadList, () => CurrentList != null);
			deleteSearchAction = new ControllerAction(this, ActionNameCategory.DeleteSearch, "Delete Search",
				DeleteSearch, () => CurrentSearch != null);
			closeAllSearchesAction = new ControllerAction(this, ActionNameCategory.CloseAllSearches, "Close All Searches",
				UnloadAllSearches);
			commitDataAction = new ControllerAction(this, ActionNameCategory.CommitData, "Commit",
				() => CommitData(true));
			rejectChangesAction = new ControllerAction(this, ActionNameCategory.RejectChanges, "Reject Changes",
				RejectChanges);
			driveContextFromSnapshotAction = new DriveContextFromSnapshotAction(this);
			cutTextAction = new ControllerAction(this, ActionNameCategory.CutText, "Cut",
				() => FocusedTextBox().Cut(), () => HasSelectedText());
			copyTextAction = new ControllerAction(this, ActionNameCategory.CopyText, "Copy",
				() => FocusedTextBox().Copy(), () => HasSelectedText());
			pasteTextAction = new ControllerAction(this, ActionNameCategory.PasteText, "Paste",
				() => FocusedTextBox().Paste(), () => FocusedTextBox() != null && Clipboard.ContainsText());
			cutRecordAction = new ControllerAction(this, ActionNameCategory.CutRecord, "Cut Record",
				RecordActionNotYet, HasFocusedTable);
			copyRecordAction = new ControllerAction(this, ActionNameCategory.CopyRecord, "Copy Record",
				RecordActionNotYet, HasFocusedTable);
			copyRecordWithChildrenAction = new ControllerAction(this, ActionNameCategory.CopyRecordWithChildren, "Copy Record With Children",
				RecordActionNotYet, HasFocusedTable);
			pasteRecordAction = new ControllerAction(this, ActionNameCategory.PasteRecord, "Paste Record",
				RecordActionNotYet, HasFocusedTable);
			duplicateRecordAction = new ControllerAction(this, ActionNameCategory.DuplicateRecord, "Duplicate Record",
				RecordActionNotYet, HasFocusedTable);

			Actions.AddRange(new BaseAction[]
			{
				openSearchAction, openSearchDefaultsAction, openListAction, closeSearchAction, closeListAction, deleteSearchAction,
				closeAllSearchesAction, commitDataAction, rejectChangesAction, driveContextFromSnapshotAction, cutTextAction,
				copyTextAction, pasteTextAction, cutRecordAction, copyRecordAction, copyRecordWithChildrenAction,
				pasteRecordAction, duplicateRecordAction
			});
		}

		#region Data

		/// <summary>
		/// The current root data context of the application (the program answers it as ICVApplication).
		/// </summary>
		public DataViewContext GetDataViewContext()
		{
			ICVApplication application = this as ICVApplication;
			if (application == null)
			{
				throw new InvalidOperationException("The data controller is not the application's.");
			}
			return application.GetDataViewContext();
		}

		/// <summary>
		/// Commits the pending changes; synchronous waits for the server's answer.
		/// </summary>
		public void CommitData(bool synchronous)
		{
			dataEngine.CommitData(synchronous);
		}

		/// <summary>
		/// Commits the pending changes when asked to automatically (timer, tab change...).
		/// </summary>
		public void OnCommitData(object sender, CommitDataEventArgs e)
		{
			CommitData(false);
		}

		/// <summary>
		/// Asks the subscribers of AutoCommitEvent to commit.
		/// </summary>
		protected void OnAutoCommit(CommitDataEventArgs e)
		{
			AutoCommitEventHandler handler = AutoCommitEvent;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Tells the views about the state of the data.
		/// </summary>
		protected void OnDataStatus(string message)
		{
			EventHandler<DataStatusEventArgs> handler = DataStatusEvent;
			if (handler != null)
			{
				handler(this, new DataStatusEventArgs(message));
			}
		}

		/// <summary>
		/// Tells the views that a user activity has completed.
		/// </summary>
		protected void OnUIActivityCompleted()
		{
			UIActivityCompletedHandler handler = UIActivityCompletedEvent;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Tells the views that the navigation catalogs changed.
		/// </summary>
		protected void OnNavCatalogsRefreshed()
		{
			UpdateUISettingsEventHandler handler = UpdateAppCatalogUISettingsEvent;
			if (handler != null)
			{
				handler(this, new UISettingsEventArgs(UISettingsEventArgs.UISettingsHint.UserRefreshedNavCatalogs));
			}
		}

		/// <summary>
		/// Keeps the data store in the user's cache, for the next session; without includePendingData the
		/// changes not yet committed are left out.
		/// </summary>
		public void CacheData(bool includePendingData)
		{
			if (string.IsNullOrEmpty(dataEngine.CacheFilePath) || CVEngine.Instance.Cache == null || CVEngine.Instance.Cache.IsReadOnly)
			{
				return;
			}
			if (!includePendingData && dataEngine.HasPendingData)
			{
				DataSetCV pending = dataEngine.GetPendingData();
				dataEngine.RejectChanges();
				dataEngine.CacheData();
				FormsDS.Merge(pending);
				return;
			}
			dataEngine.CacheData();
		}

		/// <summary>
		/// Fills the data store from the copy kept in the user's cache; without one, the store gets the
		/// schema's tables, empty.
		/// </summary>
		public void InitializeFormsDSFromCache()
		{
			dataEngine.CacheFilePath = CVEngine.Instance.Cache.GetCacheItemPath(CacheItemType.FormsData, FormsDataFileName);
			if (!dataEngine.LoadCachedData() && FormsDS.Tables.Count == 0)
			{
				FormsDS.Merge(SchemaManager.Schema.SchemaDataSet.Clone());
			}
		}

		/// <summary>
		/// Fetches the holiday table used by the date calculations.
		/// </summary>
		public void FetchHolidayTableData()
		{
			dataEngine.FillData(HolidayTableName, string.Empty);
		}

		/// <summary>
		/// Prepares the holiday table used by the date calculations: fetched once, when the schema has one.
		/// </summary>
		public void InitializeHolidayTables()
		{
			DataTable holidays = FormsDS.Tables[HolidayTableName];
			if (holidays != null && holidays.Rows.Count == 0)
			{
				FetchHolidayTableData();
			}
		}

		/// <summary>
		/// Recomputes the calculated fields of the data store.
		/// </summary>
		public void UpdateCalculatedFields()
		{
			// Calculated fields are evaluated by the expression engine (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Whether a record of the table may be deleted, cut or copied.
		/// </summary>
		public bool CanDeleteCutCopyRecord(string tableName)
		{
			// Depends on the schema's table relations and record security (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// The labels of the lists whose records are of the table.
		/// </summary>
		public List<string> GetRelatedLists(string tableName)
		{
			// The lists' tables are part of the navigation items' definitions (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Reads the application's filters again (after an application update).
		/// </summary>
		public void ReloadFilterCollection()
		{
			filterCollection = GetFilterCollection();
			CVEngine.Instance.Filters = filterCollection;
		}

		/// <summary>
		/// Makes the navigation item the selected one.
		/// </summary>
		public virtual void SetCurrentNavItem(CVNavItem navItem)
		{
			CurrentNavItem = navItem;
		}

		/// <summary>
		/// Runs the search (invoked by expressions and rules).
		/// </summary>
		public void InvokeSearch(string searchName, StringCollection paramList, bool fireSearch, bool display, bool fetchAllRecords)
		{
			// Finding, filling and showing a search is the data engine's (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Runs the search and fills its results into the data store.
		/// </summary>
		public virtual void SearchData(DBSearch search, bool blanksAllowedInSql)
		{
			dataEngine.FillSearchData(search, blanksAllowedInSql);
		}

		/// <summary>
		/// Deletes the table's current record; false when it was not deleted.
		/// </summary>
		public virtual bool DeleteRecord(string tableName, bool enforceRecordSecurity)
		{
			// Deleting the table's current record and committing it (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		public virtual ExpressionInstance FireExpression(string expressionName, ExpressionCategory category, RuleTrigger ruleTrigger, bool ignoreContextChange, bool allowUIBinding, object sender)
		{
			// Expressions are evaluated by the expression engine (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Evaluates the expression.
		/// </summary>
		public virtual ExpressionInstance FireExpression(DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
		{
			// Expressions are evaluated by the expression engine (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Sets the field and evaluates the expression; false when it failed.
		/// </summary>
		public virtual bool SetFieldValueAndFireExpression(string tableName, string fieldName, object value, DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
		{
			// Expressions are evaluated by the expression engine (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Loads the current search (or a search on the field).
		/// </summary>
		public virtual void LoadSearch()
		{
			// Filling the current search's data (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Loads the current list.
		/// </summary>
		public virtual void LoadList()
		{
			// Filling the current list's data (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Loads the current search (or a search on the field).
		/// </summary>
		public virtual void LoadSearch(string tableName, string fieldName)
		{
			// Searching on a field (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Closes the current search.
		/// </summary>
		public virtual void UnloadSearch()
		{
			// Closing the current search and dropping its data (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Closes every search.
		/// </summary>
		public virtual void UnloadAllSearches()
		{
			// Closing every search (data engine, later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Closes the current list.
		/// </summary>
		public virtual void UnloadList()
		{
			// Closing the current list (data engine, later pass).
			throw new NotImplementedException();
		}

		private void OpenSearch()
		{
			if (CurrentApplicationItem is CVSearch)
			{
				CurrentSearch = (CVSearch)CurrentApplicationItem;
			}
			// Opening the search in the navigation panel is the data engine's (later pass).
			throw new NotImplementedException();
		}

		private void OpenSearchDefaults()
		{
			// Opening a search with its default criteria (data engine, later pass).
			throw new NotImplementedException();
		}

		private void OpenList()
		{
			if (CurrentApplicationItem is CVList)
			{
				CurrentList = (CVList)CurrentApplicationItem;
			}
			// Opening the list in the navigation panel is the data engine's (later pass).
			throw new NotImplementedException();
		}

		private void DeleteSearch()
		{
			// A saved search is deleted on the server (later pass).
			throw new NotImplementedException();
		}

		private void RejectChanges()
		{
			dataEngine.RejectChanges();
		}

		private void RecordActionNotYet()
		{
			// Cutting, copying, pasting and duplicating records is the data engine's (later pass).
			throw new NotImplementedException();
		}

		private TextBoxBase FocusedTextBox()
		{
			return GetCurrentControl() as TextBoxBase;
		}

		private bool HasSelectedText()
		{
			TextBoxBase box = FocusedTextBox();
			return box != null && box.SelectionLength > 0;
		}

		private bool HasFocusedTable()
		{
			return !string.IsNullOrEmpty(GetCurrentTable());
		}

		#endregion

		#region The program's

		/// <summary>
		/// Shows the user the conflicts the server reported for a commit.
		/// </summary>
		public abstract void NotifyUserOfConflicts(object sender, CommitErrorEventArgs eventArgs);

		/// <summary>
		/// The record id of the active sheet, -1 when none.
		/// </summary>
		public abstract long GetCurrentSheetID();

		/// <summary>
		/// The record id of the active binder, -1 when none.
		/// </summary>
		public abstract long GetCurrentBinderID();

		/// <summary>
		/// Shows the context change on the active sheet; returns the sheet.
		/// </summary>
		public abstract object ChangeContextOnActiveSheet(object sender, ContextChangedEventArgs e);

		/// <summary>
		/// Whether the sheet handles the object.
		/// </summary>
		public abstract bool IsSheetHandler(object appObjectSheet, object target);

		/// <summary>
		/// The application's filters, from the application assembly.
		/// </summary>
		protected abstract AppFilterCollection GetFilterCollection();

		/// <summary>
		/// Shows a data error to the user.
		/// </summary>
		protected abstract void DataError(string caption, string errorMessage);

		/// <summary>
		/// Lets the user pick the field of a new filter criterion; null on cancel.
		/// </summary>
		public abstract NameAndDescription SelectFieldForNewFilterCriteria(List<NameAndDescription> availableFields);

		/// <summary>
		/// Lets the user pick the activity's outcome; empty on cancel.
		/// </summary>
		protected abstract string SelectOutcomeCode(Activity activity, DataViewContext context);

		/// <summary>
		/// Lets the user pick attribute fields; null on cancel.
		/// </summary>
		protected abstract StringCollection GetSelectedAttributeFields(string tableName, string fieldName, bool settingValues);

		/// <summary>
		/// Shows the calculator for the control's field.
		/// </summary>
		public abstract void UseCalculator(IUseCalculator calculatorControl);

		/// <summary>
		/// Lets the user sort the table on the active sheet.
		/// </summary>
		public abstract void SortTable(string tableName);

		/// <summary>
		/// Checks the spelling of the control's text.
		/// </summary>
		public abstract void SpellCheckControl(ISpellCheckable spellCheckableControl);

		/// <summary>
		/// Lets the user edit the search's properties; true on OK.
		/// </summary>
		protected abstract bool EditSearchProperties(DBSearch search);

		/// <summary>
		/// Tells the views that a search completed.
		/// </summary>
		protected abstract void SearchCompleted();

		/// <summary>
		/// Exports the grid to an Excel file the user picks.
		/// </summary>
		public abstract void ExportDataGridToExcel(object grid);

		/// <summary>
		/// Prints the grid.
		/// </summary>
		public abstract void PrintGrid(object grid);

		/// <summary>
		/// Moves the data context to the current bookmark's.
		/// </summary>
		public abstract void DriveContextFromSnapshot();

		/// <summary>
		/// The platform the views are built with.
		/// </summary>
		protected abstract TechnologyPlatform GetTechnologyPlatform();

		/// <summary>
		/// Lets the user pick files; null on cancel.
		/// </summary>
		protected abstract string[] SelectFiles(string initialDir, bool multiFileSelect);

		/// <summary>
		/// Lets the user pick a folder; empty on cancel.
		/// </summary>
		protected abstract string SelectFolder(string initialDir);

		/// <summary>
		/// Runs the current search.
		/// </summary>
		public abstract void SearchData(bool blanksAllowedInSql);

		/// <summary>
		/// Shows a short notice to the user.
		/// </summary>
		public abstract void ShowNotification(string notificationMessage);

		/// <summary>
		/// The table of the focused control, empty when none.
		/// </summary>
		public abstract string GetCurrentTable();

		/// <summary>
		/// The focused control, null when none.
		/// </summary>
		public abstract Control GetCurrentControl();

		/// <summary>
		/// The focused bound control, null when none.
		/// </summary>
		public abstract IBindable GetIBindableControl();

		#endregion
	}
}
