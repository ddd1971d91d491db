using PrivaLia.Application;
using PrivaLia.Application.Expressions.ExpressionManager;
using PrivaLia.Application.Navigation;
using PrivaLia.AppEngine.BusinessDomain;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.Cache;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.AppUIWinForm;
using PrivaLia.DB;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema;
using PrivaLia.DB.Schema.DB;
using PrivaLia.DB.SearchEngine;
using PrivaLia.DB.Transaction;
using PrivaLia.EventArguments;
using PrivaLia.Utility;
using System.Collections;
using System.Linq;
using System.Reflection;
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
		private DataRow copiedRecord;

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
		/// NotifyUserOfConflicts, context changes to the active sheet.
		/// </summary>
		protected DataController()
		{
			dataEngine = CVEngine.Instance.DataEngine;
			contextEngine = CVEngine.Instance.ContextEngine;
			searchBackgroundWorker.WorkerReportsProgress = true;
			dataEngine.CommitErrorEvent += NotifyUserOfConflicts;
			contextEngine.ContextChangedEvent += (sender, e) => ChangeContextOnActiveSheet(sender, e);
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
		/// The changes waiting to be committed, one line per changed record, as shown in the pending data panel.
		/// </summary>
		public ArrayList PendingDataList
		{
			get
			{
				pendingDataList.Clear();
				foreach (DataTable table in FormsDS.Tables)
				{
					foreach (DataRow row in table.Rows)
					{
						if (row.RowState != DataRowState.Unchanged)
						{
							pendingDataList.Add(string.Format("{0} {1} {2}", row.RowState, table.TableName, DataEngine.RecordKey(row)));
						}
					}
				}
				return pendingDataList;
			}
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

		/// <summary>Closes the search the user picked.</summary>
		public BaseAction CloseSearchAction { get { return closeSearchAction; } }

		/// <summary>Closes the current list.</summary>
		public BaseAction CloseListAction { get { return closeListAction; } }

		/// <summary>Deletes the (saved) search the user picked.</summary>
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
				OpenSearch, () => CurrentApplicationItem is CVSearch);
			openSearchDefaultsAction = new ControllerAction(this, ActionNameCategory.OpenSearchDefaults, "Open Search With Defaults",
				OpenSearchDefaults, () => CurrentApplicationItem is CVSearch);
			openListAction = new ControllerAction(this, ActionNameCategory.OpenList, "Open List",
				OpenList, () => CurrentApplicationItem is CVList || CurrentList != null);
			closeSearchAction = new ControllerAction(this, ActionNameCategory.CloseSearch, "Close Search",
				UnloadSearch, () => CurrentApplicationItem is CVSearch && ((CVSearch)CurrentApplicationItem).DBSearch.IsActive);
			closeListAction = new ControllerAction(this, ActionNameCategory.CloseList, "Close List",
				UnloadList, () => CurrentList != null);
			deleteSearchAction = new ControllerAction(this, ActionNameCategory.DeleteSearch, "Delete Search",
				DeleteSearch, () => CurrentApplicationItem is CVSearch);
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
				() => CopyRecord(true, true), CanCopyFocusedRecord);
			copyRecordAction = new ControllerAction(this, ActionNameCategory.CopyRecord, "Copy Record",
				() => CopyRecord(false, false), CanCopyFocusedRecord);
			copyRecordWithChildrenAction = new ControllerAction(this, ActionNameCategory.CopyRecordWithChildren, "Copy Record With Children",
				() => CopyRecord(true, false), CanCopyFocusedRecord);
			pasteRecordAction = new ControllerAction(this, ActionNameCategory.PasteRecord, "Paste Record",
				() => ShowRow(PasteRecord(copiedRecord, null, null, true)), () => copiedRecord != null);
			duplicateRecordAction = new ControllerAction(this, ActionNameCategory.DuplicateRecord, "Duplicate Record",
				() => ShowRow(PasteRecord(FormsDS.GetCurrentRow(GetCurrentTable()), null, null, false)), CanCopyFocusedRecord);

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
			EndFocusedEdit();
			CommitPendingData(synchronous);
		}

		/// <summary>
		/// The focused field or grid writes the value it is editing (Mono's ContainerControl.Validate does nothing).
		/// </summary>
		private void EndFocusedEdit()
		{
			Control focused = GetCurrentControl();
			ContainerControl sheet = focused == null ? null : focused.GetContainerControl() as ContainerControl;
			if (sheet != null)
			{
				sheet.ValidateChildren();
			}
		}

		/// <summary>
		/// Runs the BeforeCommit rules of the pending tables, then commits them.
		/// </summary>
		private void CommitPendingData(bool synchronous)
		{
			DataSetCV pending = dataEngine.GetPendingData();
			for (int i = 0; pending != null && CVEngine.Instance.RulesEngine != null && i < pending.Tables.Count; i++)
			{
				RuleTrigger trigger = new RuleTrigger(RuleType.BeforeCommit, new DataViewContext(FormsDS), pending.Tables[i].TableName, null);
				if (CVEngine.Instance.RulesEngine.InitializeRuleTrigger(trigger))
				{
					CVEngine.Instance.RulesEngine.Invoke(trigger);
				}
			}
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
			foreach (DataTable table in FormsDS.Tables)
			{
				foreach (DataColumn column in table.Columns)
				{
					if (column.Expression.Length > 0)
					{
						// Setting the expression again computes the column anew for every row.
						column.Expression = column.Expression;
					}
				}
			}
		}

		/// <summary>
		/// Whether a record of the table may be deleted, cut or copied.
		/// </summary>
		public bool CanDeleteCutCopyRecord(string tableName)
		{
			return FormsDS.GetCurrentRow(tableName) != null && FormsDS.Tables[tableName].PrimaryKey.Length > 0;
		}

		/// <summary>
		/// The labels of the lists kept in the table: the records (named by their first text field) of a list
		/// table the navigation offers. Copy To List puts records under them.
		/// </summary>
		public List<string> GetRelatedLists(string tableName)
		{
			List<string> labels = new List<string>();
			foreach (DataRow row in ListRows(tableName))
			{
				labels.Add(ListLabel(row));
			}
			return labels;
		}

		/// <summary>
		/// Copies the table's current record (with its child records), or only its child records, under the
		/// list with the label, and shows the list.
		/// </summary>
		public void CopyToList(string listLabel, string tableName, bool withChildren, bool childrenOnly)
		{
			DataRow record = FormsDS.GetCurrentRow(tableName);
			DataRow list = ListRows(childrenOnly ? tableName : Schema.GetParentTableName(tableName)).Find(row => ListLabel(row) == listLabel);
			if (record == null || list == null)
			{
				return;
			}
			if (withChildren || childrenOnly)
			{
				FetchChildRows(record);
			}
			foreach (DataRelation relation in childrenOnly ? record.Table.ChildRelations : record.Table.ParentRelations)
			{
				if (!childrenOnly && relation.ParentTable == list.Table)
				{
					PasteRecord(record, list, relation, withChildren);
				}
				foreach (DataRow child in childrenOnly ? record.GetChildRows(relation) : new DataRow[0])
				{
					PasteRecord(child, list, relation, true);
				}
			}
			ShowRow(list);
		}

		/// <summary>
		/// Adds an empty record to the table, under the current records of its parent tables, and shows it.
		/// </summary>
		public void AddRecord(string tableName)
		{
			DataTable table = FormsDS.Tables[tableName];
			DataRow row = table.NewRow();
			SetParent(row, null, null);
			table.Rows.Add(row);
			ShowRow(row);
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
			DBSearch search = DBNavItemCollection[searchName] as DBSearch;
			if (search == null)
			{
				throw new ArgumentException("There is no search " + searchName + ".", "searchName");
			}
			for (int i = 0; paramList != null && i < paramList.Count && i < search.Criteria.Count; i++)
			{
				search.Criteria[i].Value = paramList[i];
			}
			CurrentSearch = new CVSearch(search);
			CurrentApplicationItem = CurrentSearch;
			if (display)
			{
				OpenSearch();
			}
			if (fireSearch)
			{
				search.RetrieveAllData = fetchAllRecords;
				SearchData(search, false);
			}
		}

		/// <summary>
		/// Runs the search and fills its results into the data store, emptied first when the user clears
		/// tables on search and nothing is pending.
		/// </summary>
		public virtual void SearchData(DBSearch search, bool blanksAllowedInSql)
		{
			if (UISettings != null && UISettings.ClearTablesOnSearch && !dataEngine.HasPendingData)
			{
				dataEngine.ClearData(false);
				InitializeHolidayTables();
			}
			DataSet found = dataEngine.FillSearchData(search, blanksAllowedInSql);
			search.TimesInvoked++;
			SearchCompleted();
			DataTable rows = found.Tables.Count > 0 ? found.Tables[0] : null;
			OnDataStatus(string.Format("{0} records found", rows == null ? 0 : rows.Rows.Count));
			if (rows != null && rows.Rows.Count > 0)
			{
				ShowRow(ContextEngine.FindRow(FormsDS.Tables[rows.TableName], rows.Rows[0]));
			}
		}

		/// <summary>
		/// Deletes the table's current record and commits; false when it was not deleted (the record is back).
		/// </summary>
		public virtual bool DeleteRecord(string tableName, bool enforceRecordSecurity)
		{
			DataRow row = FormsDS.GetCurrentRow(tableName);
			if (row == null)
			{
				return false;
			}
			// The field being edited writes its value first: after the delete it would go into the record then current.
			EndFocusedEdit();
			row.Delete();
			CommitPendingData(true);
			bool deleted = row.RowState == DataRowState.Detached;
			if (!deleted)
			{
				row.RejectChanges();
			}
			ShowTable(tableName);
			return deleted;
		}

		/// <summary>
		/// Evaluates the expression in the trigger's context (the application's current one without a trigger).
		/// </summary>
		public virtual ExpressionInstance FireExpression(string expressionName, ExpressionCategory category, RuleTrigger ruleTrigger, bool ignoreContextChange, bool allowUIBinding, object sender)
		{
			return FireExpression(ruleTrigger != null && ruleTrigger.Context != null ? ruleTrigger.Context : GetDataViewContext(), expressionName, category);
		}

		/// <summary>
		/// Evaluates the expression: the public static method of that name, taking the context, of the class named after
		/// the category in the application's expressions assembly (PrivaLia.Expressions.dll).
		/// </summary>
		public virtual ExpressionInstance FireExpression(DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
		{
			Assembly expressions = CVEngine.Instance.GetExpressionsAssembly(false);
			Type categoryType = expressions == null ? null : expressions.GetExportedTypes().FirstOrDefault(t => t.Name == category.ToString());
			MethodInfo method = categoryType == null ? null : categoryType.GetMethod(expressionName, BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(DataViewContext) }, null);
			if (method == null)
			{
				throw new PrivaLiaException(string.Format("The application has no {0} expression {1}.", category, expressionName));
			}
			ExpressionInstance instance = new ExpressionInstance(expressionName, category);
			dataViewContext = dataViewContext ?? new DataViewContext(FormsDS);
			dataViewContext.ExpressionName = expressionName;
			try
			{
				instance.Result = method.Invoke(null, new object[] { dataViewContext });
			}
			catch (TargetInvocationException e)
			{
				throw new PrivaLiaException(string.Format("The expression {0} failed: {1}", expressionName, e.InnerException.Message), e.InnerException);
			}
			return instance;
		}

		/// <summary>
		/// Sets the field and evaluates the expression; false when it failed (the error is shown).
		/// </summary>
		public virtual bool SetFieldValueAndFireExpression(string tableName, string fieldName, object value, DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
		{
			try
			{
				dataViewContext = dataViewContext ?? GetDataViewContext();
				dataViewContext.DBSet(tableName, fieldName, value);
				FireExpression(dataViewContext, expressionName, category);
				return true;
			}
			catch (Exception e)
			{
				DataError(expressionName, e.Message);
				return false;
			}
		}

		/// <summary>
		/// Shows the current search, open, in the navigation panel.
		/// </summary>
		public virtual void LoadSearch()
		{
			CurrentSearch.DBSearch.IsActive = true;
			SetCurrentNavItem(CurrentSearch);
			OnNavCatalogsRefreshed();
		}

		/// <summary>
		/// Loads the current list: fetches the records of its table and shows the list, open, in the navigation panel.
		/// </summary>
		public virtual void LoadList()
		{
			dataEngine.FillData(CurrentList.DBListTable.TableName, string.Empty);
			CurrentList.DBListTable.IsActive = true;
			SetCurrentNavItem(CurrentList);
			OnNavCatalogsRefreshed();
		}

		/// <summary>
		/// Loads the search on the field (made on first use), its criterion holding the field's current value.
		/// </summary>
		public virtual void LoadSearch(string tableName, string fieldName)
		{
			string name = tableName + "." + fieldName;
			DBSearch search = DBNavItemCollection[name] as DBSearch;
			if (search == null)
			{
				search = new DBSearch(name) { DisplayName = name, TableName = tableName };
				DBNavItemCollection.Add(search);
			}
			search.Criteria.Clear();
			search.Criteria.Add(new SearchCriterion(tableName, fieldName, "=", FieldValue(tableName, fieldName)));
			CurrentSearch = new CVSearch(search);
			CurrentApplicationItem = CurrentSearch;
			LoadSearch();
		}

		/// <summary>
		/// Adds a criterion on the field (holding its current value) to the current search; without a field the
		/// user picks one of the search's table. Without a current search, the field's search is loaded.
		/// </summary>
		public void AddCriterion(string tableName, string fieldName)
		{
			if (CurrentSearch == null)
			{
				LoadSearch(tableName, fieldName);
				return;
			}
			DBSearch search = CurrentSearch.DBSearch;
			if (fieldName == null)
			{
				tableName = search.TableName;
				List<NameAndDescription> fields = new List<NameAndDescription>();
				foreach (DataColumn column in Schema.SchemaDataSet.Tables[tableName].Columns)
				{
					fields.Add(new NameAndDescription(column.ColumnName, Schema.GetFieldDescription(tableName, column.ColumnName)));
				}
				NameAndDescription field = SelectFieldForNewFilterCriteria(fields);
				if (field == null)
				{
					return;
				}
				fieldName = field.Name;
			}
			search.Criteria.Add(new SearchCriterion(tableName, fieldName, "=", FieldValue(tableName, fieldName)));
			LoadSearch();
		}

		/// <summary>
		/// Closes the search the user picked (in the catalog or the navigation panel).
		/// </summary>
		public virtual void UnloadSearch()
		{
			CVSearch search = (CVSearch)CurrentApplicationItem;
			CloseNavItem(search);
			if (CurrentSearch != null && CurrentSearch.DBSearch == search.DBSearch)
			{
				CurrentSearch = null;
			}
		}

		/// <summary>
		/// Closes every search.
		/// </summary>
		public virtual void UnloadAllSearches()
		{
			foreach (DBNavItem navItem in DBNavItemCollection)
			{
				if (navItem is DBSearch)
				{
					CloseNavItem(new CVSearch((DBSearch)navItem));
				}
			}
			CurrentSearch = null;
		}

		/// <summary>
		/// Closes the current list.
		/// </summary>
		public virtual void UnloadList()
		{
			CloseNavItem(CurrentList);
			CurrentList = null;
		}

		private void CloseNavItem(CVNavItem navItem)
		{
			navItem.DBNavItem.IsActive = false;
			if (CurrentNavItem != null && CurrentNavItem.DBNavItem == navItem.DBNavItem)
			{
				SetCurrentNavItem(null);
			}
			OnNavCatalogsRefreshed();
		}

		private void OpenSearch()
		{
			if (CurrentApplicationItem is CVSearch)
			{
				CurrentSearch = (CVSearch)CurrentApplicationItem;
			}
			LoadSearch();
		}

		private void OpenSearchDefaults()
		{
			OpenSearch();
			DBSearch stored = CVEngine.Instance.GetDBSearches()[CurrentSearch.Name] as DBSearch;
			if (stored != null)
			{
				CurrentSearch.DBSearch.Criteria.Clear();
				CurrentSearch.DBSearch.Criteria.AddRange(stored.Criteria);
				OnNavCatalogsRefreshed();
			}
		}

		private void OpenList()
		{
			if (CurrentApplicationItem is CVList)
			{
				CurrentList = (CVList)CurrentApplicationItem;
			}
			LoadList();
		}

		/// <summary>
		/// Asks the user for the activity's outcome among those its type allows (the engine's outcome prompt, asked by
		/// expressions and the dashboard); empty on cancel.
		/// </summary>
		public string PromptForOutcome(Activity activity)
		{
			return SelectOutcomeCode(activity, GetDataViewContext() ?? new DataViewContext(FormsDS));
		}

		/// <summary>
		/// Asks the user which attribute fields of the table to edit or copy (the field alone preselected when given; asked
		/// by expressions); null on cancel.
		/// </summary>
		public StringCollection PromptForAttributeFields(string tableName, string fieldName, bool settingValues)
		{
			return GetSelectedAttributeFields(tableName, fieldName, settingValues);
		}

		/// <summary>
		/// Saves the current search under the name the user gives (Save Search dialog), private or public.
		/// </summary>
		public void SaveSearch()
		{
			DBSearch search = CurrentSearch.DBSearch;
			DBSearch copy = new DBSearch(search.Name) { DisplayName = search.DisplayName, TableName = search.TableName, IsPublic = search.IsPublic };
			copy.Criteria.AddRange(search.Criteria);
			if (EditSearchProperties(copy))
			{
				CVEngine.Instance.SaveSearch(copy);
				DBNavItemCollection.Remove(DBNavItemCollection[copy.Name]);
				DBNavItemCollection.Add(copy);
				CurrentSearch = new CVSearch(copy);
				CurrentApplicationItem = CurrentSearch;
				LoadSearch();
			}
		}

		private void DeleteSearch()
		{
			string name = ((CVSearch)CurrentApplicationItem).Name;
			CVEngine.Instance.DeleteSearch(name);
			DBNavItemCollection.Remove(DBNavItemCollection[name]);
			UnloadSearch();
		}

		private void RejectChanges()
		{
			dataEngine.RejectChanges();
			ShowTable(null);
		}

		private string FieldValue(string tableName, string fieldName)
		{
			DataRow row = FormsDS.GetCurrentRow(tableName);
			return row == null ? string.Empty : Convert.ToString(row[fieldName]);
		}

		private bool CanCopyFocusedRecord()
		{
			return CanDeleteCutCopyRecord(GetCurrentTable());
		}

		private void CopyRecord(bool withChildren, bool cut)
		{
			DataRow row = FormsDS.GetCurrentRow(GetCurrentTable());
			if (withChildren)
			{
				FetchChildRows(row);
			}
			DataSet copy = FormsDS.Clone();
			copy.EnforceConstraints = false;
			copiedRecord = CopyRows(row, copy, withChildren);
			if (cut)
			{
				row.Delete();
				ShowTable(row.Table.TableName);
			}
		}

		private static DataRow CopyRows(DataRow row, DataSet into, bool withChildren)
		{
			DataTable table = into.Tables[row.Table.TableName];
			table.ImportRow(row);
			foreach (DataRelation relation in row.Table.ChildRelations)
			{
				foreach (DataRow child in withChildren ? row.GetChildRows(relation) : new DataRow[0])
				{
					CopyRows(child, into, true);
				}
			}
			return table.Rows[table.Rows.Count - 1];
		}

		/// <summary>A new record with the source's values (not its key) under the parent, or under the current parent
		/// records; with its child records copied too when asked.</summary>
		private DataRow PasteRecord(DataRow source, DataRow parent, DataRelation parentRelation, bool withChildren)
		{
			DataTable table = FormsDS.Tables[source.Table.TableName];
			DataRow row = table.NewRow();
			foreach (DataColumn column in table.Columns)
			{
				if (!column.AutoIncrement && column.Expression.Length == 0)
				{
					row[column] = source[column.ColumnName];
				}
			}
			SetParent(row, parent, parentRelation);
			table.Rows.Add(row);
			foreach (DataRelation relation in source.Table.ChildRelations)
			{
				foreach (DataRow child in withChildren ? source.GetChildRows(relation) : new DataRow[0])
				{
					PasteRecord(child, row, relation, true);
				}
			}
			return row;
		}

		/// <summary>Puts the new row under the parent through the relation, or under the current record of its
		/// parent table.</summary>
		private void SetParent(DataRow row, DataRow parent, DataRelation parentRelation)
		{
			foreach (DataRelation relation in row.Table.ParentRelations)
			{
				if (parentRelation != null ? relation.RelationName == parentRelation.RelationName
					: relation.ParentTable.TableName == Schema.GetParentTableName(row.Table.TableName))
				{
					row.SetParentRow(parent ?? FormsDS.GetCurrentRow(relation.ParentTable.TableName), relation);
				}
			}
		}

		/// <summary>Fetches the child records of the row that FormsDS does not hold yet.</summary>
		private void FetchChildRows(DataRow row)
		{
			foreach (DataRelation relation in row.Table.ChildRelations)
			{
				dataEngine.FillData(relation.ChildTable.TableName, relation.ChildColumns[0].ColumnName, row[relation.ParentColumns[0]]);
			}
		}

		private List<DataRow> ListRows(string tableName)
		{
			List<DataRow> rows = new List<DataRow>();
			foreach (DBNavItem navItem in DBNavItemCollection)
			{
				if (navItem is DBListTable && string.Equals(navItem.TableName, tableName, StringComparison.OrdinalIgnoreCase) && FormsDS.Tables.Contains(tableName))
				{
					foreach (DataRow row in FormsDS.Tables[tableName].Rows)
					{
						if (row.RowState != DataRowState.Deleted)
						{
							rows.Add(row);
						}
					}
				}
			}
			return rows;
		}

		private static string ListLabel(DataRow row)
		{
			foreach (DataColumn column in row.Table.Columns)
			{
				if (column.DataType == typeof(string))
				{
					return Convert.ToString(row[column]);
				}
			}
			return DataEngine.RecordKey(row);
		}

		/// <summary>Makes the row its table's current record and shows the context.</summary>
		private void ShowRow(DataRow row)
		{
			if (row != null)
			{
				FormsDS.SetPosition(row.Table.TableName, row.Table.Rows.IndexOf(row));
				ShowTable(row.Table.TableName);
			}
		}

		/// <summary>Shows the context again, starting with the table; its position moves back onto a record that is there.</summary>
		private void ShowTable(string tableName)
		{
			DataTable table = tableName == null ? null : FormsDS.Tables[tableName];
			if (table != null && FormsDS.GetCurrentRow(tableName) == null)
			{
				for (int i = table.Rows.Count - 1; i >= 0; i--)
				{
					if (table.Rows[i].RowState != DataRowState.Deleted)
					{
						FormsDS.SetPosition(tableName, i);
						break;
					}
				}
			}
			contextEngine.NotifyContextChanged(FormsDS.CreateContextDS(), this, tableName, false, true);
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
