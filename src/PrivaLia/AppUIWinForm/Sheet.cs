using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions.DataActions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema;
using PrivaLia.Utility;
using PrivaLia.Utility.EventArgs;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// A data sheet of the application assembly (PrivaLia.AppClient.Sheet_Name): its controls
	/// implement IBindable and show the fields of the sheet's data context.
	/// </summary>
	public class Sheet : SheetBase
	{
		private DataViewContext sheetContext = new DataViewContext(new DataSetCV());
		private readonly StringCollection recommendedSearches = new StringCollection();
		private readonly Dictionary<string, SortInfo[]> tableSorts = new Dictionary<string, SortInfo[]>(StringComparer.OrdinalIgnoreCase);
		private DBNavItemCollection dbNavItemCollection = new DBNavItemCollection();
		private RulesEngineController rulesEngineController;
		private DocumentManagementController documentManagementController;
		private DataController dataController;
		private UpdateHelpEventHandler updateHelpEventHandler;
		private UIActivityCompletedHandler uiActivityCompletedHandler;
		private string sheetIcon;
		private bool isSnapshot;
		private string binderClassName;
		private string binderDisplayName;
		private string omitTableFromBindingName;
		private bool hideCloseButtonWhenMdiParentIsModal;
		private long category;
		private string filter;
		private string primaryTable;
		private bool initialized;
		private bool contextChangeHandlerRegistered;

		/// <summary>
		/// Raised when the user leaves the sheet with Escape: the main form takes the focus.
		/// </summary>
		public event EventHandler SetMainFormFocusEvent;

		/// <summary>
		/// The sheet's data context (over the data controller's forms data once it is given).
		/// </summary>
		public DataViewContext SheetContext
		{
			get { return sheetContext; }
		}

		/// <summary>
		/// Key of the image shown on the sheet's tab.
		/// </summary>
		public string SheetIcon
		{
			get { return sheetIcon; }
			set { sheetIcon = value; }
		}

		/// <summary>
		/// True when the sheet shows a bookmark (snapshot) rather than the live context.
		/// </summary>
		public bool IsSnapshot
		{
			get { return isSnapshot; }
			set { isSnapshot = value; }
		}

		/// <summary>
		/// Class name of the binder holding the sheet.
		/// </summary>
		public string BinderClassName
		{
			get { return binderClassName; }
			set { binderClassName = value; }
		}

		/// <summary>
		/// Display name of the binder holding the sheet.
		/// </summary>
		public string BinderDisplayName
		{
			get { return binderDisplayName; }
			set { binderDisplayName = value; }
		}

		/// <summary>
		/// Category of the sheet (the application's sheet category id).
		/// </summary>
		public long Category
		{
			get { return category; }
			set { category = value; }
		}

		/// <summary>
		/// Name of the application filter (of the filter collection) the sheet's data is limited
		/// by; null when none.
		/// </summary>
		public string Filter
		{
			get { return filter; }
			protected set { filter = value; }
		}

		/// <summary>
		/// The sheet's main table: as set by the sheet, else the table of its first bound control.
		/// </summary>
		public string PrimaryTable
		{
			get
			{
				if (!string.IsNullOrEmpty(primaryTable))
				{
					return primaryTable;
				}
				List<string> tables = GetBoundTables();
				return tables.Count > 0 ? tables[0] : null;
			}
			protected set { primaryTable = value; }
		}

		/// <summary>
		/// The sheet's other tables: those of its bound controls, without the primary table.
		/// </summary>
		public StringCollection RelatedTablesList
		{
			get
			{
				StringCollection related = new StringCollection();
				string primary = PrimaryTable;
				foreach (string table in GetBoundTables())
				{
					if (!string.Equals(table, primary, StringComparison.OrdinalIgnoreCase))
					{
						related.Add(table);
					}
				}
				return related;
			}
		}

		/// <summary>
		/// The navigation items (searches and lists) offered on the sheet (empty until given).
		/// </summary>
		public DBNavItemCollection DBNavItemCollection
		{
			get { return dbNavItemCollection; }
		}

		/// <summary>
		/// Names of the searches recommended for the sheet.
		/// </summary>
		public StringCollection RecommendedSearches
		{
			get { return recommendedSearches; }
		}

		/// <summary>
		/// Table whose controls are left alone by the next context change (the table of the grid
		/// that raised it); null refreshes every control.
		/// </summary>
		public string OmitTableFromBindingName
		{
			get { return omitTableFromBindingName; }
			set { omitTableFromBindingName = value; }
		}

		/// <summary>
		/// True when the binder window's close button is hidden while this sheet shows in a modal window.
		/// </summary>
		public bool HideCloseButtonWhenMdiParentIsModal
		{
			get { return hideCloseButtonWhenMdiParentIsModal; }
			protected set { hideCloseButtonWhenMdiParentIsModal = value; }
		}

		/// <summary>
		/// One "add record" item for each table shown on the sheet (made anew on each call).
		/// </summary>
		public List<ToolStripItem> AddRecordsMenuList
		{
			get
			{
				List<ToolStripItem> items = new List<ToolStripItem>();
				if (dataController != null && !isSnapshot)
				{
					foreach (string table in GetBoundTables())
					{
						ToolStripMenuItemCV item = new ToolStripMenuItemCV(new AddRecordAction(dataController, table));
						item.WasDynamicallyInserted = true;
						item.DetermineState();
						items.Add(item);
					}
				}
				return items;
			}
		}

		/// <summary>
		/// One "delete record" item for each table shown on the sheet (made anew on each call).
		/// </summary>
		public List<ToolStripItem> DeleteRecordsMenuList
		{
			get
			{
				List<ToolStripItem> items = new List<ToolStripItem>();
				if (dataController != null && !isSnapshot)
				{
					foreach (string table in GetBoundTables())
					{
						ToolStripMenuItemCV item = new ToolStripMenuItemCV(new DeleteRecordAction(dataController, table));
						item.WasDynamicallyInserted = true;
						item.DetermineState();
						items.Add(item);
					}
				}
				return items;
			}
		}

		/// <summary>
		/// The application's description of this sheet: the binder's own CVSheet when the binder
		/// is known, given the sheet's context.
		/// </summary>
		public override CVSheet CreateCVSheet()
		{
			CVSheet cvSheet = FindBinderSheet();
			if (cvSheet == null)
			{
				cvSheet = base.CreateCVSheet();
				if (!string.IsNullOrEmpty(sheetContext.SheetName))
				{
					cvSheet.ObjectName = sheetContext.SheetName;
				}
			}
			cvSheet.Context = sheetContext;
			return cvSheet;
		}

		/// <summary>
		/// Gives the sheet the rules engine controller.
		/// </summary>
		public void InitializeRulesEngineController(RulesEngineController rulesEngineController)
		{
			this.rulesEngineController = rulesEngineController;
		}

		/// <summary>
		/// The document management controller the sheet's document fields work through.
		/// </summary>
		protected DocumentManagementController DocumentManagementController
		{
			get { return documentManagementController; }
		}

		/// <summary>
		/// Gives the sheet the document management controller.
		/// </summary>
		public void InitializeDocumentManagementController(DocumentManagementController documentManagementController)
		{
			this.documentManagementController = documentManagementController;
		}

		/// <summary>
		/// Gives the sheet the data controller; from then on the sheet's context views the
		/// controller's forms data.
		/// </summary>
		public virtual void InitializeDataController(DataController dataController)
		{
			this.dataController = dataController;
			if (dataController != null && dataController.FormsDS != null && sheetContext.DataSet != dataController.FormsDS)
			{
				DataViewContext formsContext = new DataViewContext(dataController.FormsDS);
				formsContext.SheetName = sheetContext.SheetName;
				formsContext.BinderName = sheetContext.BinderName;
				formsContext.SheetCategory = sheetContext.SheetCategory;
				sheetContext = formsContext;
			}
		}

		/// <summary>
		/// Gives the sheet the navigation items (searches and lists) it offers.
		/// </summary>
		public void InitializeSearches(DBNavItemCollection navItems)
		{
			dbNavItemCollection = navItems ?? new DBNavItemCollection();
		}

		/// <summary>
		/// Reports focus on the sheet's controls to the help panel, and edits of bound values as
		/// completed user activity.
		/// </summary>
		public void InitializeControls(UpdateHelpEventHandler updateHelpEventHandler, UIActivityCompletedHandler uiActivityCompletedHandler)
		{
			this.updateHelpEventHandler = updateHelpEventHandler;
			this.uiActivityCompletedHandler = uiActivityCompletedHandler;
			AttachControlHandlers(this);
		}

		/// <summary>
		/// Shows the sheet's current records; on the first call it first binds the controls to the sheet's
		/// context (their help going to the binder controller's help handler unless InitializeControls gave
		/// one) and follows its context changes; loadInitialContext also loads the records of tables that
		/// have none yet.
		/// </summary>
		public virtual void Initialize(bool loadInitialContext)
		{
			if (initialized)
			{
				RefreshBoundControls(this, null);
				return;
			}
			initialized = true;
			RegisterContextChangeHandler();
			if (updateHelpEventHandler == null && BinderController != null)
			{
				InitializeControls(BinderController.UpdateHelpEventHandler, uiActivityCompletedHandler);
			}
			AttachBindingHandlers(this);
			if (loadInitialContext && dataController != null && HasTablesWithoutRows())
			{
				foreach (string table in GetBoundTables())
				{
					if (FormsHasNoRows(table))
					{
						dataController.DataEngine.FillData(table, string.Empty);
					}
				}
			}
			RefreshBoundControls(this, null);
			FollowFieldChanges(true);
		}

		/// <summary>
		/// Lets the sheet follow context changes made for it while it is not the active sheet.
		/// </summary>
		public void RegisterContextChangeHandler()
		{
			if (contextChangeHandlerRegistered || dataController == null || dataController.ContextEngine == null)
			{
				return;
			}
			dataController.ContextEngine.ContextChangedEvent += OnContextChanged;
			contextChangeHandlerRegistered = true;
		}

		/// <summary>
		/// Shows the new context: every bound control is read again, except those of
		/// OmitTableFromBindingName.
		/// </summary>
		public virtual void OnContextChanged(object sender, ContextChangedEventArgs e)
		{
			RefreshBoundControls(this, omitTableFromBindingName);
		}

		/// <summary>
		/// True when the object is this sheet or one of its controls.
		/// </summary>
		public bool IsSheetHandler(object target)
		{
			Control control = target as Control;
			return control != null && (control == this || Contains(control));
		}

		/// <summary>
		/// The sort order set for the table (empty when none).
		/// </summary>
		public SortInfo[] GetTableSort(string tableName)
		{
			SortInfo[] sort;
			return tableName != null && tableSorts.TryGetValue(tableName, out sort) ? sort : new SortInfo[0];
		}

		/// <summary>
		/// Sets the sort order of the table's rows (the order of the table's default view, which
		/// grids of the table show).
		/// </summary>
		public void SetTableSort(string tableName, SortInfo[] sortInfoArray)
		{
			if (string.IsNullOrEmpty(tableName))
			{
				return;
			}
			SortInfo[] sort = sortInfoArray ?? new SortInfo[0];
			tableSorts[tableName] = sort;
			DataSetCV data = sheetContext.DataSet;
			if (data == null || !data.Tables.Contains(tableName))
			{
				return;
			}
			DataTable table = data.Tables[tableName];
			StringBuilder sortText = new StringBuilder();
			foreach (SortInfo sortInfo in sort)
			{
				if (!table.Columns.Contains(sortInfo.FieldName))
				{
					continue;
				}
				if (sortText.Length > 0)
				{
					sortText.Append(", ");
				}
				sortText.Append('[').Append(sortInfo.FieldName).Append(']').Append(sortInfo.Descending ? " DESC" : " ASC");
			}
			table.DefaultView.Sort = sortText.ToString();
			RefreshBoundControls(this, null);
		}

		/// <summary>
		/// Stops following context changes when the sheet is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && initialized)
			{
				FollowFieldChanges(false);
			}
			if (disposing && contextChangeHandlerRegistered)
			{
				dataController.ContextEngine.ContextChangedEvent -= OnContextChanged;
				contextChangeHandlerRegistered = false;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Escape hands the focus to the main form.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Escape && SetMainFormFocusEvent != null)
			{
				SetMainFormFocusEvent(this, System.EventArgs.Empty);
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Tables of the sheet's bound controls, in the order first met.
		/// </summary>
		protected List<string> GetBoundTables()
		{
			List<string> tables = new List<string>();
			CollectBoundTables(this, tables);
			return tables;
		}

		private bool FormsHasNoRows(string table)
		{
			DataTable rows = dataController.FormsDS.Tables[table];
			return rows == null || rows.Rows.Count == 0;
		}

		private bool HasTablesWithoutRows()
		{
			DataSetCV data = sheetContext.DataSet;
			foreach (string table in GetBoundTables())
			{
				if (data == null || !data.Tables.Contains(table) || data.Tables[table].Rows.Count == 0)
				{
					return true;
				}
			}
			return false;
		}

		private CVSheet FindBinderSheet()
		{
			if (BinderController == null || string.IsNullOrEmpty(binderClassName))
			{
				return null;
			}
			CVBinder cvBinder = BinderController.ApplicationItems.GetBinder(binderClassName);
			if (cvBinder == null)
			{
				return null;
			}
			string className = GetType().FullName;
			foreach (CVSheet cvSheet in cvBinder.SheetList)
			{
				if (string.Equals(cvSheet.ClassName, className, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(cvSheet.ClassName, GetType().Name, StringComparison.OrdinalIgnoreCase) ||
					(!string.IsNullOrEmpty(sheetContext.SheetName) && string.Equals(cvSheet.ObjectName, sheetContext.SheetName, StringComparison.OrdinalIgnoreCase)))
				{
					return cvSheet;
				}
			}
			return null;
		}

		private static void CollectBoundTables(Control parent, List<string> tables)
		{
			foreach (Control control in parent.Controls)
			{
				IBindable bindable = control as IBindable;
				if (bindable != null && !string.IsNullOrEmpty(bindable.TableName) &&
					!tables.Exists(t => string.Equals(t, bindable.TableName, StringComparison.OrdinalIgnoreCase)))
				{
					tables.Add(bindable.TableName);
				}
				CollectBoundTables(control, tables);
			}
		}

		private void AttachControlHandlers(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				control.Enter += OnControlEnter;
				AttachControlHandlers(control);
			}
		}

		private void OnControlEnter(object sender, System.EventArgs e)
		{
			if (updateHelpEventHandler == null)
			{
				return;
			}
			Control control = (Control)sender;
			IBindable bindable = control as IBindable;
			string topic = bindable != null ? bindable.TableName + "." + bindable.FieldName : control.Name;
			updateHelpEventHandler(control, new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.ControlHelp, topic, control.Name)
			{
				TableName = bindable != null ? bindable.TableName : null,
				FieldName = bindable != null ? bindable.FieldName : null,
				ProductType = control.GetType().Name
			});
		}

		private void AttachBindingHandlers(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				if (control is IBindable)
				{
					control.Validated += OnBoundControlValidated;
					AttachDataMenu(control);
				}
				AttachBindingHandlers(control);
			}
		}

		private void OnBoundControlValidated(object sender, System.EventArgs e)
		{
			Control control = (Control)sender;
			IBindable bindable = (IBindable)control;
			if (string.IsNullOrEmpty(bindable.TableName) || string.IsNullOrEmpty(bindable.FieldName))
			{
				return;
			}
			if (sheetContext.GetCurrentRow(bindable.TableName) == null)
			{
				// Without a current record the value has nowhere to go: the control shows the empty field again.
				SetControlValueText(control, string.Empty);
				return;
			}
			string stored = sheetContext.DBGetStr(bindable.TableName, bindable.FieldName);
			string text = GetControlValueText(control);
			if (text == null || text == stored)
			{
				return;
			}
			Type fieldType = SchemaManager.Schema.GetType(bindable.TableName, bindable.FieldName) ?? typeof(string);
			object value;
			if (fieldType == typeof(string))
			{
				value = text;
			}
			else if (!StringUtil.TryParseToType(text, fieldType, out value, true))
			{
				// Text the field's type cannot hold is not stored: the control shows the stored value again.
				SetControlValueText(control, stored);
				return;
			}
			sheetContext.DBSet(bindable.TableName, bindable.FieldName, value);
			RuleTrigger trigger = new RuleTrigger(RuleType.OnEntry, sheetContext, bindable.TableName, bindable.FieldName);
			if (CVEngine.Instance.RulesEngine != null && CVEngine.Instance.RulesEngine.InitializeRuleTrigger(trigger))
			{
				CVEngine.Instance.RulesEngine.Invoke(trigger);
				RefreshBoundControls(this, null);
			}
			if (uiActivityCompletedHandler != null)
			{
				uiActivityCompletedHandler(this, System.EventArgs.Empty);
			}
		}

		private static string GetControlValueText(Control control)
		{
			if (control is CheckBox)
			{
				return ((CheckBox)control).Checked.ToString();
			}
			if (control is DateTimePicker)
			{
				return ((DateTimePicker)control).Value.ToString();
			}
			if (control is TextBoxBase || control is ComboBox)
			{
				return control.Text;
			}
			return null;
		}

		private static void SetControlValueText(Control control, string text)
		{
			if (control is CheckBox)
			{
				bool isChecked;
				((CheckBox)control).Checked = bool.TryParse(text, out isChecked) && isChecked;
			}
			else if (control is DateTimePicker)
			{
				DateTime date;
				if (DateTime.TryParse(text, out date))
				{
					((DateTimePicker)control).Value = date;
				}
			}
			else if (control is TextBoxBase || control is ComboBox || control is Label)
			{
				control.Text = text;
			}
		}

		/// <summary>
		/// Gives the control a menu of the data controller's tools it can use: the calculator on a numeric field,
		/// the spell checker, and on a grid sorting, export to Excel and printing.
		/// </summary>
		private void AttachDataMenu(Control control)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			IBindable bindable = (IBindable)control;
			TypeCode type = Type.GetTypeCode(SchemaManager.Schema.GetType(bindable.TableName, bindable.FieldName));
			if (control is IUseCalculator && type >= TypeCode.SByte && type <= TypeCode.Decimal)
			{
				menu.Items.Add("Calculator", null, (sender, e) => dataController.UseCalculator((IUseCalculator)control));
			}
			if (control is ISpellCheckable)
			{
				menu.Items.Add("Spell Check", null, (sender, e) =>
				{
					dataController.SpellCheckControl((ISpellCheckable)control);
					// The box may never have had the focus: its correction is kept as a typed one is.
					OnBoundControlValidated(control, System.EventArgs.Empty);
				});
			}
			if (control is AppGrid)
			{
				menu.Items.Add("Sort...", null, (sender, e) => dataController.SortTable(bindable.TableName));
				menu.Items.Add("Export to Excel...", null, (sender, e) => dataController.ExportDataGridToExcel(control));
				menu.Items.Add("Print...", null, (sender, e) => dataController.PrintGrid(control));
			}
			if (menu.Items.Count > 0)
			{
				// Mono's TextBox shows its own menu instead of the strip while it has one.
				control.ContextMenu = null;
				control.ContextMenuStrip = menu;
			}
		}

		/// <summary>
		/// Starts or stops showing values set in the current records of the sheet's tables by others than its
		/// controls (calculator, rules, commits).
		/// </summary>
		private void FollowFieldChanges(bool follow)
		{
			foreach (string tableName in GetBoundTables())
			{
				DataTable table = sheetContext.DataSet.Tables[tableName];
				if (table != null && follow)
				{
					table.ColumnChanged += OnFieldChanged;
				}
				else if (table != null)
				{
					table.ColumnChanged -= OnFieldChanged;
				}
			}
		}

		private void OnFieldChanged(object sender, DataColumnChangeEventArgs e)
		{
			if (e.Row == sheetContext.GetCurrentRow(e.Row.Table.TableName))
			{
				RefreshBoundControls(this, null, e.Column);
			}
		}

		/// <summary>
		/// Shows the current records' values in the bound controls but those of the omitted table; given the field that
		/// changed, only its controls, so that a field being typed into keeps its text.
		/// </summary>
		private void RefreshBoundControls(Control parent, string omittedTable, DataColumn changed = null)
		{
			foreach (Control control in parent.Controls)
			{
				IBindable bindable = control as IBindable;
				if (control is AppGrid && sheetContext.DataSet.Tables.Contains(bindable.TableName))
				{
					((AppGrid)control).ShowRows(sheetContext.DataSet.Tables[bindable.TableName]);
				}
				if (bindable != null && !string.IsNullOrEmpty(bindable.TableName) && !string.IsNullOrEmpty(bindable.FieldName) &&
					!string.Equals(bindable.TableName, omittedTable, StringComparison.OrdinalIgnoreCase) && (changed == null ||
					string.Equals(bindable.TableName, changed.Table.TableName, StringComparison.OrdinalIgnoreCase) &&
					string.Equals(bindable.FieldName, changed.ColumnName, StringComparison.OrdinalIgnoreCase)))
				{
					SetControlValueText(control, sheetContext.DBGetStr(bindable.TableName, bindable.FieldName));
				}
				RefreshBoundControls(control, omittedTable, changed);
			}
		}
	}
}
