using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;

using Syncfusion.GridExcelConverter;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.XlsIO;

using Keyoti.RapidSpell;

using PrivaLia.AppClient.Instrumentation;
using PrivaLia.AppClient.UI;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.BusinessDomain;
using PrivaLia.AppEngine.Data;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Reports;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUIWinForm.AttributeFields;
using PrivaLia.AppUIWinForm.Navigation;
using PrivaLia.AppUIWinForm.SchemaUI;
using PrivaLia.Application;
using PrivaLia.Application.Expressions.ExpressionManager;
using PrivaLia.Application.Navigation;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema;
using PrivaLia.EventArguments;
using PrivaLia.Utility;
using PrivaLia.WinFormCore;

namespace PrivaLia.AppClient.Controllers
{
    /// <summary>
    /// Application DataController
    /// </summary>
    public class AppClientDataController : DataController, ICVApplication
    {
        /// <summary>
        /// Holds the PopupCalculator object
        /// </summary>
        private readonly AppCalculator appCalculator = new AppCalculator();

        /// <summary>
        /// Holds the UI control
        /// </summary>
        private IUseCalculator iUseCalculator;

        /// <summary>
        /// Holds the RapidSpellDialog object
        /// </summary>
        private RapidSpellDialog rapidSpellDialog;

        /// <summary>
        /// Construct the Application DataController object
        /// </summary>
        public AppClientDataController()
        {
            DataEngine.UpdatePendingDataEvent += OnUpdatePendingData;

            // Wire up the popup calculator events
            appCalculator.Closing += OnHandlePopupCalculatorClosingEvent;
            appCalculator.BeforeCalculatorPopupDisplay += OnHandleBeforePopupCalculatorDisplayEvent;
        }

        /// <summary>
        /// Handles the calculator closing event
        /// </summary>
        /// <param name="sender">Object that event is called from</param>
        /// <param name="args">Event Arguments</param>
        private void OnHandlePopupCalculatorClosingEvent(object sender, CalculatorClosingEventArgs args)
        {
            // Only an accepted value is written back. Any other close type leaves the field
            // unchanged, but the cleanup at the end still runs.
            if (args.CloseType == CalculatorCloseType.AcceptValue)
            {
                //call to save the popup calculator value to the database
                DataViewContext ctxt = GetDataViewContext();
                string value = appCalculator.Value.ToString();

                Type dataType = SchemaManager.Schema.GetType(iUseCalculator.TableName, iUseCalculator.FieldName);

                object convertedVal;
                //check to see if is an Integer, make sure that value is a whole number
                bool val2Add = false;

                // Type names are compared as strings, so only Int16 and Int32 take the rounding
                // path. Int64, decimals and all other types go through TryParseToType on the
                // calculator's text.
                if (string.Equals(dataType.ToString(), "System.Int16") ||
                    string.Equals(dataType.ToString(), "System.Int32"))
                {
                    // The double result is turned into a whole number, so an Int16 or Int32 field
                    // never receives a fraction.
                    convertedVal = appCalculator.Value.ToDouble().ToRoundInt();
                    val2Add = true;
                }
                else if (StringUtil.TryParseToType(value, SchemaManager.Schema.GetType(iUseCalculator.TableName,
                                                                                       iUseCalculator.FieldName),
                                             out convertedVal, false))
                {
                    val2Add = true;
                }

                // When the text cannot be parsed to the field's type, nothing is written and no
                // message is shown; the field keeps its old value.
                if (val2Add)
                {
                    ctxt.DBSet(iUseCalculator.TableName, iUseCalculator.FieldName, convertedVal);
                }
            }
            // This is cleared on every close, so the calculator holds no reference to the control.
            // The next before-display event returns early unless UseCalculator has set a new
            // target.
            iUseCalculator = null;
            appCalculator.ParentControl = null;
        }

        /// <summary>
        /// Prepare the popup calculator before it is displayed
        /// </summary>
        /// <param name="sender">Object that event is called from</param>
        /// <param name="args">Event Arguments</param>
        private void OnHandleBeforePopupCalculatorDisplayEvent(object sender, CancelEventArgs args)
        {
            // With no target there is no field to read, so the calculator keeps whatever value it
            // already holds.
            if (iUseCalculator == null)
            {
                return;
            }
            double value;
            DataViewContext ctxt = GetDataViewContext();
            // An empty or non-numeric field value opens the calculator at 0.0. double.TryParse
            // uses the current culture: for example "" or "abc" gives 0.0, and "42.5" gives 42.5
            // where the period is the decimal separator.
            string strVal = ctxt.DBGetStr(iUseCalculator.TableName, iUseCalculator.FieldName);
            appCalculator.Value = double.TryParse(strVal, out value)
                                      ? new CalculatorValue(value)
                                      : new CalculatorValue(0.0);
        }
        /// <summary>
        /// Gets the file name (full path + file name) of the file to export the data grid to
        /// </summary>
        /// <returns>The full path + file name of the file to export the data grid to</returns>
        private static string GetDataGridExportFileName()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = "xls";
                dlg.OverwritePrompt = true;
                dlg.ValidateNames = true;
                // FilterIndex is 1-based, so the first filter in the resource string is
                // preselected.
                dlg.FilterIndex = 1;
                dlg.Filter = Resource.String("DataGridExport.Filter");
                dlg.Title = Resource.String("DataGridExport.Title");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    return dlg.FileName;
                }
            }
            // Returns null on cancel. ExportDataGridToExcel treats that as nothing to export.
            return null;
        }

        /// <summary>
        /// Builds a text listing of the expression stack, one entry per line
        /// </summary>
        /// <param name="topNode">Root node of the expression stack</param>
        /// <returns>The expression trail</returns>
        private string GetExpressionTrail(TreeNode<IStackTraceable> topNode)
        {
            // The trail starts with a line break, and each entry is preceded by another one, so
            // the entries sit under the message after a blank line. A null node yields only the
            // leading break.
            StringBuilder trail = new StringBuilder("\r\n");
            if (topNode != null)
            {
                IEnumerator<IStackTraceable> enumerator = topNode.GetDepthFirstEnumerator();
                while (enumerator.MoveNext())
                {
                    trail.Append("\r\n");
                    trail.Append(enumerator.Current.ToString());
                }
            }
            return trail.ToString();
        }

        #region internal methods

        #region SpellChecker
        /// <summary>
        /// Initialize and configure the spell checker
        /// </summary>
        private void InitializeSpellChecker()
        {
            rapidSpellDialog = new RapidSpellDialog();
            rapidSpellDialog.AllowAnyCase = false;
            rapidSpellDialog.AllowMixedCase = false;
            rapidSpellDialog.AlwaysShowDialog = false;
            rapidSpellDialog.BackColor = Color.Empty;
            rapidSpellDialog.CheckCompoundWords = false;
            rapidSpellDialog.ConsiderationRange = 500;
            rapidSpellDialog.ControlBox = true;
            rapidSpellDialog.DictFilePath = null;
            rapidSpellDialog.FindCapitalizedSuggestions = false;
            rapidSpellDialog.ForeColor = Color.Empty;
            rapidSpellDialog.FormBorderStyle = FormBorderStyle.Sizable;
            rapidSpellDialog.GUILanguage = LanguageType.ENGLISH;
            rapidSpellDialog.Icon = null;
            rapidSpellDialog.IgnoreCapitalizedWords = false;
            rapidSpellDialog.IgnoreURLsAndEmailAddresses = true;
            rapidSpellDialog.IgnoreWordsWithDigits = true;
            rapidSpellDialog.IgnoreXML = false;
            rapidSpellDialog.IncludeUserDictionaryInSuggestions = false;
            rapidSpellDialog.LanguageParser = LanguageType.ENGLISH;
            rapidSpellDialog.Location = new Point(208, 100);
            rapidSpellDialog.LookIntoHyphenatedText = true;
            rapidSpellDialog.MdiParent = null;
            rapidSpellDialog.MinimizeBox = true;
            rapidSpellDialog.Modal = true;
            rapidSpellDialog.ModalAutoDispose = true;
            rapidSpellDialog.ModalOwner = PrivaLiaAppClient.MainForm;
            rapidSpellDialog.QueryTextBoxMultiline = true;
            rapidSpellDialog.SeparateHyphenWords = false;
            rapidSpellDialog.ShowFinishedBoxAtEnd = true;
            rapidSpellDialog.ShowInTaskbar = false;
            rapidSpellDialog.SizeGripStyle = SizeGripStyle.Hide;
            // The manual start position is what makes the fixed Location set above take effect.
            rapidSpellDialog.StartPosition = FormStartPosition.Manual;
            rapidSpellDialog.SuggestionsMethod = SuggestionsMethodType.HashingSuggestions;
            rapidSpellDialog.SuggestSplitWords = true;
            rapidSpellDialog.TextBoxBaseToCheck = null;
            rapidSpellDialog.Texts.AddButtonText = "A&dd";
            rapidSpellDialog.Texts.CancelButtonText = "Canc&el";
            rapidSpellDialog.Texts.ChangeAllButtonText = "Chan&ge All";
            rapidSpellDialog.Texts.ChangeButtonText = "&Change";
            rapidSpellDialog.Texts.CheckCompletePopUpText = "The spelling check is complete.";
            rapidSpellDialog.Texts.CheckCompletePopUpTitle = "Spelling";
            rapidSpellDialog.Texts.CheckingSpellingText = "Checking Document...";
            rapidSpellDialog.Texts.DialogTitleText = "Spell Check";
            rapidSpellDialog.Texts.FindingSuggestionsLabelText = "Finding Suggestions...";
            rapidSpellDialog.Texts.FindSuggestionsLabelText = "Find Suggestions?";
            rapidSpellDialog.Texts.FinishedCheckingSelectionPopUpText = "Finished checking selection, would you like to check the rest of the text?";
            rapidSpellDialog.Texts.FinishedCheckingSelectionPopUpTitle = "Finished Checking Selection";
            rapidSpellDialog.Texts.IgnoreAllButtonText = "Ignore &All";
            rapidSpellDialog.Texts.IgnoreButtonText = "&Ignore";
            rapidSpellDialog.Texts.InDictionaryLabelText = "In Dictionary:";
            rapidSpellDialog.Texts.NoSuggestionsText = "No Suggestions.";
            rapidSpellDialog.Texts.NotInDictionaryLabelText = "Not In Dictionary:";
            rapidSpellDialog.Texts.RemoveDuplicateWordText = "Remove duplicate word";
            rapidSpellDialog.Texts.ResumeButtonText = "&Resume";
            rapidSpellDialog.Texts.SuggestionsLabelText = "Suggestions:";
            rapidSpellDialog.ThirdPartyTextComponentToCheck = null;
            rapidSpellDialog.TopLevel = true;
            rapidSpellDialog.TopMost = false;
            rapidSpellDialog.V2Parser = true;
            rapidSpellDialog.WarnDuplicates = true;

            // This runs after the dialog is built, because both the success path and the failure
            // path assign to rapidSpellDialog.
            InitializeDictionary();
        }

        /// <summary>
        /// Initialize the user dictionary
        /// </summary>
        private void InitializeDictionary()
        {
            try
            {
                // The path is the application's folder under the roaming application data folder.
                string path = String.Format(@"{0}\Larkspur Works\PrivaLia Desktop",
                                            Environment.GetFolderPath(
                                                Environment.SpecialFolder.ApplicationData));

                // The folder is never created here. If it is missing, no user dictionary file is
                // set.
                if (Directory.Exists(path))
                {
                    var dictPath = path + @"\RTFDictionary.txt";
                    if (!File.Exists(dictPath))
                    {
                        // File.Create returns an open stream. Disposing it at once leaves an empty
                        // file and holds no handle on it.
                        File.Create(dictPath).Dispose();
                    }
                    if (File.Exists(dictPath))
                    {
                        rapidSpellDialog.UserDictionaryFile = dictPath;
                    }
                }
            }
            catch (Exception e)
            {
                // Any IO or permission failure is logged, and spell checking then continues
                // without a user dictionary.
                AppClientInstrumentor.AppClientMessages.Error(e);
                rapidSpellDialog.UserDictionaryFile = null;
            }
        }

        /// <summary>
        /// Initialize and configure the spell checker adapter
        /// </summary>
        private void InitializeSpellCheckerAdapter()
        {

        }
        #endregion SpellChecker

        #region custom data controller
        /// <summary>
        /// Display UI for user to select the field to be added to the new filter criteria
        /// </summary>
        /// <param name="availableFields">List of available fields</param>
        /// <returns>The user-selected data field</returns>
        public override NameAndDescription SelectFieldForNewFilterCriteria(List<NameAndDescription> availableFields)
        {
            PivotReportFieldPicker dlg = new PivotReportFieldPicker(availableFields);

            DialogResult result = dlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                return dlg.FieldName;
            }

            return null;
        }
        
        /// <summary>
        /// Display UI to allow user to select the activity outcome
        /// </summary>
        /// <param name="activity">Current activity object</param>
        /// <param name="context">DataViewContext to use to populate the the outcome code picker</param>
        /// <returns>Activity outcome code</returns>
        protected override string SelectOutcomeCode(Activity activity, DataViewContext context)
        {
            DataTable outcomesTable = context.GetLookupTable("LookupGNActivityOutcomes");

            string outcomeFilter = activity.InitializeOutcomeFilter(context);

            ActivityOutcomePicker acop = new ActivityOutcomePicker(activity, outcomesTable, outcomeFilter);
            if (acop.ShowDialog() == DialogResult.OK &&
                !string.IsNullOrEmpty(acop.OutcomeCode))
            {
                return acop.OutcomeCode;
            }

            // Cancel and an empty pick both give string.Empty, never null.
            return string.Empty;
        }

        /// <summary>
        /// Display UI to allow user to select the attribute fields to edit or copy
        /// </summary>
        /// <param name="tableName">Selected data field table</param>
        /// <param name="fieldName">Selected data field</param>
        /// <param name="settingValues"></param>
        /// <returns>List of strings representing the selected attribute fields to edit or copy</returns>
        protected override StringCollection GetSelectedAttributeFields(string tableName, string fieldName, bool settingValues)
        {
            StringCollection attributeFields = Schema.GetAttributeFieldNames(tableName, true);

            AttributeFieldPicker dlg = new AttributeFieldPicker();

            dlg.TableName = tableName;
            dlg.DataController = this;
            dlg.SettingValues = settingValues;

            // A given field replaces the picker's default selection with just that one field.
            if (!string.IsNullOrEmpty(fieldName))
            {
                StringCollection override_default = new StringCollection();
                override_default.Add(fieldName);
                dlg.AttributeFieldsCollection = override_default;
            }
            Collection<object> attributeFieldGroups = CVEngine.Instance.AttributeFieldGroupList.GetAttributeFieldGroups(tableName);
            dlg.BindItems(attributeFields, attributeFieldGroups);

            DialogResult result = dlg.ShowDialog();

            if (result == DialogResult.OK)
            {
                return dlg.AttributeFieldsCollection;
            }

            // Returns null on cancel, in the same way as the field picker above.
            return null;
        }

        /// <summary>
        /// Invoke an UI calculator control
        /// </summary>
        /// <param name="calculatorControl">A calculator control object to be invoked</param>
        public override void UseCalculator(IUseCalculator calculatorControl)
        {
            // The target is stored before the popup is shown. The before-display handler reads its
            // table and field, and the closing handler writes back to them.
            iUseCalculator = calculatorControl;
            // A target that is not a Control gets no ParentControl. The closing handler has
            // already reset it to null.
            if (iUseCalculator is Control)
            {
                appCalculator.ParentControl = (Control)iUseCalculator;
            }

            appCalculator.DisplayCalculator();
        }

        /// <summary>
        /// Displays the sort dialog on a table
        /// </summary>
        /// <param name="tableName">The name of the table</param>
        public override void SortTable(string tableName)
        {
            SheetBase sheetBase = PrivaLiaAppClient.MainForm.GetActiveSheet();
            // Only a Sheet has table sorts, so other sheet kinds do nothing, and the sort is
            // applied only on OK.
            if (sheetBase is Sheet)
            {
                Sheet sheet = (Sheet)sheetBase;
                SortDialog dlg = new SortDialog(sheet.GetTableSort(tableName), tableName);
                DialogResult rs = dlg.ShowDialog();

                if (rs == DialogResult.OK)
                {
                    sheet.SetTableSort(tableName, dlg.SortInfoArray);
                }
            }
        }

        /// <summary>
        /// Invoke the Spell Checker
        /// </summary>
        /// <param name="spellCheckableControl">The spell checkable control</param>
        public override void SpellCheckControl(ISpellCheckable spellCheckableControl)
        {
            // The dialog is created on first use and reused for every later check. MainForm must
            // exist by then, because it becomes the modal owner.
            if (rapidSpellDialog == null)
            {
                InitializeSpellChecker();
            }

            // AppRichEdit is tested first, so it is checked through its adapter even if it is also
            // a TextBoxBase. A control of neither kind is not checked at all.
            if (spellCheckableControl is AppRichEdit)
            {
                rapidSpellDialog.ThirdPartyTextComponentToCheck = (ISpellCheckableTextComponent)((AppRichEdit)spellCheckableControl).GetSpellCheckAdapter();
                rapidSpellDialog.Check();
            }
            else if (spellCheckableControl is TextBoxBase)
            {
                // The reused dialog may still hold a rich-edit adapter from an earlier check. It
                // is cleared here so that the text box is what gets checked.
                rapidSpellDialog.ThirdPartyTextComponentToCheck = null;
                rapidSpellDialog.TextBoxBasesToCheck = new[] { spellCheckableControl as TextBoxBase };
                rapidSpellDialog.Check();
            }
        }

        /// <summary>
        /// Open a dialog for the user to edit the search properties
        /// </summary>
        /// <param name="search">The DBSearch object to edit</param>
        protected override bool EditSearchProperties(DBSearch search)
        {
            SearchPropertiesDlg dlg = new SearchPropertiesDlg(search);
            DialogResult result = dlg.ShowDialog();
            return result == DialogResult.OK;
        }

        /// <summary>
        /// Perform actions when a search has completed
        /// </summary>
        protected override void SearchCompleted()
        {
            PrivaLiaAppClient.MainForm.StatusBar.ClearIndicatorMessage();
        }

        /// <summary>
        /// Delete a record from the database
        /// </summary>
        /// <param name="tableName">Table to delete the record from</param>
        /// <param name="enforceRecordSecurity">1 to check the record is within the record security range</param>
        /// <returns>True when the record was deleted</returns>
        public override bool DeleteRecord(string tableName, bool enforceRecordSecurity)
        {
            bool result = false;
            // The wait cursor spans the confirmation prompt and the failure message as well as the
            // delete itself.
            using (new WaitCursorCV())
            {
                if (MessageBox.Show(Resource.String("DataController.DeleteRecord.Text", tableName),
                                    Resource.String("DataController.DeleteRecord.Caption"),
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    result = base.DeleteRecord(tableName, enforceRecordSecurity);
                    if (!result)
                    {
                        MessageBox.Show(Resource.String("DataController.DeleteRecordFailed.Text", tableName),
                                        Resource.String("DataController.DeleteRecordFailed.Caption"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // A failure also reaches the user through the message box.
            return result;
        }

        /// <summary>
        /// Export a GridControl to Excel
        /// </summary>
        /// <param name="grid">GridControl object to be exported to Excel</param>
        public override void ExportDataGridToExcel(object grid)
        {
            // Objects that are not Syncfusion grids are ignored. A cancelled save dialog yields
            // null, so nothing is exported.
            if (grid is GridControlBase)
            {
                string filePath = GetDataGridExportFileName();
                if (StringEval.HasValue(filePath))
                {
                    try
                    {
                        // This creates a one-sheet workbook. The grid is copied into sheet 0
                        // together with its row headers.
                        IWorkbook workbook = ExcelUtils.CreateWorkbook(1);
                        IWorksheet sheet = workbook.Worksheets[0];

                        GridControlBase gridControlBase = grid as GridControlBase;
                        GridExcelConverterControl control = new GridExcelConverterControl();
                        control.GridToExcel(gridControlBase.Model, sheet, ConverterOptions.RowHeaders);

                        workbook.SaveAs(filePath);

                        workbook.Close();

                        // This is reached only after a successful save and close.
                        ExcelUtils.ThrowNotSavedOnDestroy = false;
                    }
                    catch (ExcelWorkbookNotSavedException ex)
                    {
                        // Errors are logged with the target path and are not rethrown, so the
                        // caller cannot tell whether the file was written.
                        AppClientInstrumentor.AppClientMessages.Error(ex, String.Format("There was an error saving the excel spreadsheet {0}. {1}", filePath, ex.Message));
                    }
                    catch (Exception ex)
                    {
                        AppClientInstrumentor.AppClientMessages.Error(ex, String.Format("There was an error creating the excel spreadsheet {0}. {1}", filePath, ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Evaluate an expression
        /// </summary>
        /// <param name="expressionName">Name of expression to evaluate</param>
        /// <param name="category">Expression category, determines the language the expression is written in</param>
        /// <param name="ruleTrigger">Rule Trigger controlling which class of ExpressionContext instance is created</param>
        /// <param name="ignoreContextChange">E.g. passed as true when building a client app expression instance context</param>
        /// <param name="allowUIBinding">Flag to denote whether it is valid or not for the expression to bind to UI controls</param>
        /// <param name="sender"></param>
        /// <returns>Result of evaluation represented as an expression instance</returns>
        public override ExpressionInstance FireExpression(string expressionName, ExpressionCategory category, RuleTrigger ruleTrigger, bool ignoreContextChange, bool allowUIBinding, object sender)
        {
            // The using block restores the cursor after the base call returns or throws. The other
            // overrides below that use WaitCursorCV wrap their base call the same way.
            using (new WaitCursorCV())
            {
                return base.FireExpression(expressionName, category, ruleTrigger, ignoreContextChange, allowUIBinding, sender);
            }
        }

        /// <summary>
        /// Evaluate an expression
        /// </summary>
        /// <param name="dataViewContext">DataViewContext associated with the expression</param>
        /// <param name="expressionName">Name of the expression to evaluate</param>
        /// <param name="category">Expression category, determines the language the expression is written in</param>
        /// <returns>Result of the evaluation as an ExpressionInstance</returns>
        public override ExpressionInstance FireExpression(DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
        {
            using (new WaitCursorCV())
            {
                return base.FireExpression(dataViewContext, expressionName, category);
            }
        }

        /// <summary>
        /// Set specified field and then fire an expression
        /// </summary>
        /// <param name="tableName">table name</param>
        /// <param name="fieldName">field name</param>
        /// <param name="value">new value for the specified field</param>
        /// <param name="dataViewContext">IDataViewContext to be used to fire expression</param>
        /// <param name="expressionName">name of the expression to be fired</param>
        /// <param name="category">Expression category, determines the language the expression is written in</param>
        /// <returns>false when exceptions are handled</returns>
        public override bool SetFieldValueAndFireExpression(string tableName, string fieldName, object value,
            DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
        {
            using (new WaitCursorCV())
            {
                return base.SetFieldValueAndFireExpression(tableName, fieldName, value, dataViewContext, expressionName, category);
            }
        }

        /// <summary>
        /// Print a data grid
        /// </summary>
        /// <param name="grid">GridControl object to be printed</param>
        public override void PrintGrid(object grid)
        {
            if (grid is GridControlBase)
            {
                GridControlBase gridControlBase = grid as GridControlBase;

                AppClientPrintManager printManager = new AppClientPrintManager();

                // Printing happens only when print setup is confirmed. The chosen printer settings
                // are copied onto the document before it prints.
                if (printManager.PrintSetup() == DialogResult.OK)
                {
                    GridPrintDocument gridPrintDocument = new GridPrintDocument(gridControlBase);
                    gridPrintDocument.PrinterSettings = printManager.PrinterSettings;
                    gridPrintDocument.Print();
                }
            }
        }
        #endregion

        #region ICVApplication members

        /// <summary>
        /// Set the search criteria for the current sheet
        /// </summary>
        /// <param name="sheet"> </param>
        public void SetSearchCriteria(Sheet sheet)
        {
            // The sheet's filter, primary table and related tables replace the controller's
            // current search criteria.
            Filter = sheet.Filter;
            PrimaryTable = sheet.PrimaryTable;
            RelatedTables = sheet.RelatedTablesList;
        }

        /// <summary>
        /// Method used to set current app item (e.g. Snap whose context to LOAD)
        /// </summary>
        /// <param name="currentAppItem"></param>
        public override void SetCurrentAppItem(CVApplicationItem currentAppItem)
        {
            CurrentApplicationItem = currentAppItem;
            // Items that are not a CVSnapshot become null through the as cast, and that clears the
            // current snapshot.
            SetCurrentSnapshot(currentAppItem as CVSnapshot);
        }

        /// <summary>
        /// Set the current selection in the navigation panel
        /// </summary>
        /// <param name="navItem"></param>
        public override void SetCurrentNavItem(CVNavItem navItem)
        {
            // The base call runs first so that the saved navigation layout includes the new
            // selection. Every selection change writes the layout.
            base.SetCurrentNavItem(navItem);
            PrivaLiaAppClient.UserPrefsController.SaveNavigationLayoutSettings(false);
        }

        /// <summary>
        /// Set the current snapshot, if it does not already match the incoming another snapshot
        /// Note that incoming Null will clear the current non-Null snapshot (since incoming null
        /// will not match the incoming non-null snapshot!)
        /// </summary>
        /// <param name="currentSnapshot"></param>
        public void SetCurrentSnapshot(CVSnapshot currentSnapshot)
        {
            if (currentSnapshot != null)
            {
                // A snapshot that matches the current one is not assigned, so the existing
                // instance is kept.
                if (CurrentSnapshot == null || !CurrentSnapshot.Matches(currentSnapshot))
                {
                    CurrentSnapshot = currentSnapshot;
                }
            }
            else
            {
                CurrentSnapshot = null;
            }
        }

        /// <summary>
        /// Drive the current context (e.g. binding manager position) from the snapshot setting
        /// </summary>
        public override void DriveContextFromSnapshot()
        {
            if (CurrentSnapshot != null)
            {
                // With no current snapshot, the context is left unchanged.
                ContextEngine.NotifyContextChanged(CurrentSnapshot.SnapshotSetting.ContextDS, null);
            }
        }

        /// <summary>
        /// Load a DBSearch into PrivaLia.
        /// </summary>
        public override void LoadSearch()
        {
            using (new WaitCursorCV())
            {
                base.LoadSearch();
            }
        }

        /// <summary>
        /// Load a DBList or DBExtract into PrivaLia.
        /// </summary>
        public override void LoadList()
        {
            using (new WaitCursorCV())
            {
                base.LoadList();
            }
        }

        /// <summary>
        /// Load a specific search.
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        public override void LoadSearch(string tableName, string fieldName)
        {
            using (new WaitCursorCV())
            {
                base.LoadSearch(tableName, fieldName);
            }
        }

        /// <summary>
        /// Unload a DBSearch from PrivaLia.
        /// </summary>
        public override void UnloadSearch()
        {
            using (new WaitCursorCV())
            {
                base.UnloadSearch();
            }
        }

        /// <summary>
        /// Unload all searches.
        /// </summary>
        public override void UnloadAllSearches()
        {
            using (new WaitCursorCV())
            {
                base.UnloadAllSearches();
            }
        }

        /// <summary>
        /// Unload a DBList or DBExtract from PrivaLia.
        /// </summary>
        public override void UnloadList()
        {
            using (new WaitCursorCV())
            {
                base.UnloadList();
            }
        }

        /// <summary>
        /// Returns WinForm or WPF
        /// </summary>
        /// <returns>TechnologyPlatform.WinForm</returns>
        protected override TechnologyPlatform GetTechnologyPlatform()
        {
            return TechnologyPlatform.WinForm;
        }

        /// <summary>
        /// Select files
        /// </summary>
        /// <param name="initialDir">The initial directory for the Select Files dialog</param>
        /// <param name="multiFileSelect">true to enable the user to select more than one file at a time. otherwise false.</param>
        /// <returns>The selected files</returns>
        protected override string[] SelectFiles(string initialDir, bool multiFileSelect)
        {
            // Each of the four resources must be a "label|pattern" pair, since they are joined
            // with "|". RestoreDirectory puts the process's current directory back after the
            // dialog closes.
            OpenFileDialog fileDialog = new OpenFileDialog
            {
                Title = Resource.String("SelectDocumentDialog.Title"),
                InitialDirectory = initialDir,
                Filter = String.Format("{0}|{1}|{2}|{3}",
                    Resource.String("SelectDocumentDialogFilter.AllFiles"),
                    Resource.String("SelectDocumentDialogFilter.Images"),
                    Resource.String("SelectDocumentDialogFilter.Word"),
                    Resource.String("SelectDocumentDialogFilter.Adobe")),
                FilterIndex = 0,
                RestoreDirectory = true,
                Multiselect = multiFileSelect
            };

            // Returns null on cancel. Otherwise it returns FileNames, which holds a single entry
            // when multiselect is off.
            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return null;
            }
            return fileDialog.FileNames;
        }

        /// <summary>
        /// Select a folder
        /// </summary>
        /// <param name="initialDir">The initial directory for the Select Folder dialog</param>
        /// <returns>The selected folder or string.Empty</returns>
        protected override string SelectFolder(string initialDir)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog
            {
                Description = Resource.String("SelectDestinationDialog.Title"),
                SelectedPath = initialDir,
                RootFolder = Environment.SpecialFolder.MyComputer
            };

            // A cancel returns string.Empty, not null as SelectFiles does.
            if (folderDialog.ShowDialog() != DialogResult.OK)
            {
                return string.Empty;
            }
            return folderDialog.SelectedPath;
        }

        /// <summary>
        /// Execute search
        /// </summary>
        /// <param name="blanksAllowedInSql">true if blanks are allowed in query, else false</param>
        public override void SearchData(bool blanksAllowedInSql)
        {
            // Ctrl must be the only modifier held, so Ctrl+Shift does not retrieve all data. The
            // flag is set on every call, so it never carries over from an earlier search.
            // CurrentSearch must not be null here.
            if (Control.ModifierKeys == Keys.Control)
            {
                CurrentSearch.DBSearch.RetrieveAllData = true;
            }
            else
            {
                CurrentSearch.DBSearch.RetrieveAllData = false;
            }

            base.SearchData(CurrentSearch.DBSearch, blanksAllowedInSql);

            // Search use is counted only after the search has run, and only when a sheet is
            // active.
            SheetBase activeSheetBase = PrivaLiaAppClient.GetActiveSheet();
            if (activeSheetBase != null)
                UISettings.IncrementSearchUseForSheet(activeSheetBase.RecordId, CurrentSearch.DBSearch.Name);
        }

        /// <summary>
        /// Display notification
        /// </summary>
        /// <param name="notificationMessage">Notification message</param>
        public override void ShowNotification(string notificationMessage)
        {
            // The notification is shown at the mouse pointer, not at the focused control.
            PrivaLia.WinFormCore.Notification notification = new PrivaLia.WinFormCore.Notification();
            notification.ShowNotification(Cursor.Position, notificationMessage);
        }

        /// <summary>
        /// Gets the currently-focused table.  Uses the keyboard focus to determine which table is active.
        /// </summary>
        /// <returns>The currently-focused table</returns>
        public override string GetCurrentTable()
        {
            // Returns an empty table name while the main form does not exist.
            if (PrivaLiaAppClient.MainForm == null)
            {
                return String.Empty;
            }
            return PrivaLiaAppClient.MainForm.GetCurrentFocusedTable();
        }

        /// <summary>
        /// Gets the currently-focused control.  Uses the keyboard focus to determine which table is active.
        /// </summary>
        /// <returns>The currently-focused control</returns>
        public override Control GetCurrentControl()
        {
            if (PrivaLiaAppClient.MainForm == null)
            {
                return null;
            }
            return PrivaLiaAppClient.MainForm.GetCurrentFocusedControl();
        }

        /// <summary>
        /// Gets the currently active IBindable Control.  Uses the keyboard focus to determine which control is active.
        /// </summary>
        /// <returns>The currently-focused IBindable control</returns>
        public override IBindable GetIBindableControl()
        {
            if (PrivaLiaAppClient.MainForm == null)
            {
                return null;
            }
            return PrivaLiaAppClient.MainForm.GetCurrentIBindableControl();
        }

        /// <summary>
        /// Loads the navigation items saved in the user's account settings
        /// </summary>
        public void SetNavigationLayoutSettings(List<NavigationLayoutSetting> navigationLayoutSettings)
        {
            CVNavItem lastActiveNavItem = null;

            foreach (NavigationLayoutSetting navigationLayoutSetting in navigationLayoutSettings)
            {
                string navItemKey = string.Empty;

                // A positive RecordId is the key, and otherwise the Name is used. A setting with
                // neither is skipped, and so is a key with no match in DBNavItemCollection.
                if (navigationLayoutSetting.RecordId > 0)
                {
                    navItemKey = navigationLayoutSetting.RecordId.ToString();
                }
                else if (StringEval.HasValue(navigationLayoutSetting.Name))
                {
                    navItemKey = navigationLayoutSetting.Name;
                }

                if (StringEval.HasValue(navItemKey))
                {
                    DBNavItem navItem = DBNavItemCollection[navItemKey];

                    if (navItem != null)
                    {
                        // Items that are neither a DBSearch nor a DBListTable are not opened. A
                        // LastActive flag on such an item still captures the current nav item.
                        if (navItem is DBSearch)
                        {
                            CurrentSearch = new CVSearch(navItem as DBSearch);
                            // Only the search branch makes the item the current application item.
                            // The list branch sets CurrentList alone.
                            CurrentApplicationItem = CurrentSearch;
                            OpenSearchAction.Invoke();
                        }
                        else if (navItem is DBListTable)
                        {
                            CurrentList = new CVList(navItem as DBListTable);
                            OpenListAction.Invoke();
                        }

                        // CurrentNavItem is read after the open action has run, so it records
                        // whatever that action left current. If several settings are flagged
                        // LastActive, the last one in the list wins.
                        if (navigationLayoutSetting.LastActive)
                        {
                            lastActiveNavItem = CurrentNavItem;
                        }
                    }
                }
            }

            // Selecting and loading wait until every saved item is open, so only the last-active
            // item is loaded, and only once. SetCurrentNavItem here goes through the override
            // above, so it also saves the navigation layout again.
            if (lastActiveNavItem != null)
            {
                SetCurrentNavItem(lastActiveNavItem);

                if (lastActiveNavItem is CVSearch)
                {
                    LoadSearch();
                }
                else if (lastActiveNavItem is CVList)
                {
                    LoadList();
                }
            }
        }

        /// <summary>
        /// When the server reports conflicts for a save operation, the conflicts will be annotated in the pending
        /// data panel.
        /// </summary>
        /// <param name="sender">The object reporting the conflict</param>
        /// <param name="eventArgs">Custom handler for the conflict event.  Includes the error map</param>
        public override void NotifyUserOfConflicts(object sender, CommitErrorEventArgs eventArgs)
        {
            // TogglePendingData is called only while the tab is hidden, so it opens the tab rather
            // than closing it. A visible tab is activated with the error map instead.
            if (!PrivaLiaAppClient.MainForm.NavPanel.IsPendingDataTabVisible)
            {
                PrivaLiaAppClient.MainForm.TogglePendingData(eventArgs.ErrorMap);
            }
            else
            {
                PrivaLiaAppClient.MainForm.NavPanel.ActivatePendingDataPanel(eventArgs.ErrorMap);
            }
        }

        /// <summary>
        /// Get the RecordID for the current sheet
        /// </summary>
        /// <returns>The RecordID if found. Otherwise, -1</returns>
        public override long GetCurrentSheetID()
        {
            // -1 covers both cases: no active sheet, and an active sheet that is not a Sheet.
            Sheet currentSheet = PrivaLiaAppClient.GetActiveSheet() as Sheet;
            if (currentSheet != null)
            {
                return currentSheet.RecordId;
            }
            return -1;
        }

        /// <summary>
        /// Get the RecordID for the current binder
        /// </summary>
        /// <returns>The RecordID if found. Otherwise, -1</returns>
        public override long GetCurrentBinderID()
        {
            PrivaLia.AppUIWinForm.Binder currentBinder = PrivaLiaAppClient.GetActiveBinder();
            if (currentBinder != null)
            {
                return currentBinder.RecordId;
            }
            return -1;
        }

        /// <summary>
        /// When the data has been committed to the server, clear the pending data.
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="args">Pending data event arguments</param>
        private void OnUpdatePendingData(object sender, PendingDataEventArgs args)
        {
            // Only a clearing event empties the list. Other pending-data events leave it as it is.
            if (args.Clear)
            {
                PendingDataList.Clear();
            }
        }

        /// <summary>
        /// Reflects the data context change in the UI
        /// </summary>
        /// <param name="sender">Object that event is called from</param>
        /// <param name="e">Event Arguments</param>
        /// <returns>Returns the sheet of the active sheet</returns>
        public override object ChangeContextOnActiveSheet(object sender, ContextChangedEventArgs e)
        {
            Sheet sheet = PrivaLiaAppClient.GetActiveSheet() as Sheet;
            if (sheet != null)
            {
                // A context change raised by an AppGrid keeps OmitTableFromBindingName. Any other
                // source clears it before the sheet handles the change.
                if (!(e.InvokingObject is AppGrid))
                {
                    sheet.OmitTableFromBindingName = null;
                }
                sheet.OnContextChanged(sender, e);
            }
            // The result is null when the active sheet is not a Sheet, and in that case no context
            // change is applied.
            return sheet;
        }

        /// <summary>
        /// Determine if object is a sheet handler for an IBindable object
        /// </summary>
        /// <param name="appObjectSheet"></param>
        /// <param name="target">The object being evaluated for Sheet Handler</param>
        /// <returns>True if the current active sheet is the parent sheet of the the object's parent</returns>
        public override bool IsSheetHandler(object appObjectSheet, object target)
        {
            Sheet sheet = appObjectSheet as Sheet;
            return sheet != null && sheet.IsSheetHandler(target);
        }

        /// <summary>
        /// Get the filter collection from the binaries.
        /// </summary>
        /// <returns>The initialized filter collection, or null if none is available</returns>
        protected override AppFilterCollection GetFilterCollection()
        {
            AppFilterCollection filterList = BindersAssemblyManager.GetFilterCollection();
            // A null collection is returned as is, without Initialize.
            if (filterList != null)
            {
                filterList.Initialize();
            }
            return filterList;
        }

        ///<summary>
        /// Show the message box with the given information.
        ///</summary>
        ///<param name="caption">The caption of the message box</param>
        ///<param name="errorMessage">The message of the message box</param>
        protected override void DataError(string caption, string errorMessage)
        {
            MessageBox.Show(errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Prompt the user for a task ID
        /// </summary>
        /// <param name="taskId">The task ID which has been input by the user</param>
        /// <returns>true if the user presses OK, otherwise false</returns>
        bool ICVApplication.PromptForTaskId(out string taskId)
        {
            return PrivaLiaAppClient.PromptForTaskId(out taskId);
        }

        /// <summary>
        /// Returns a reference to the current root DataViewContext (views an empty root if no Snapshot or Search is loaded in the client app.)
        /// </summary>
        /// <returns>IDataViewContext the current root DataViewContext</returns>
        DataViewContext ICVApplication.GetDataViewContext()
        {
            // Unlike GetCurrentTable, this does not check MainForm for null, so the main form must
            // exist.
            return PrivaLiaAppClient.MainForm.GetDataViewContext();
        }

        /// <summary>
        /// Executes a search (invokes  - performs extra steps if the search has been previously loaded)
        /// </summary>
        /// <param name="searchName">The name of the search</param>
        /// <param name="paramList">The list of parameters</param>
        /// <param name="fireSearch">true to execute the search, otherwise false</param>
        /// <param name="display">true to display the search results sheet, otherwise false</param>
        /// <param name="fetchAllRecords"></param>
        void ICVApplication.InvokeSearch(string searchName, StringCollection paramList, bool fireSearch, bool display, bool fetchAllRecords)
        {
            base.InvokeSearch(searchName, paramList, fireSearch, display, fetchAllRecords);
        }

        /// <summary>
        /// Displays a Yes or No dialog to the end-user.
        /// </summary>
        /// <param name="yesNoMessage">Message to display</param>
        /// <param name="caption">Caption for Dialog</param>
        /// <returns>True if user pressed Yes, otherwise false</returns>
        bool ICVApplication.PromptYesNo(string yesNoMessage, string caption)
        {
            DialogResult result = MessageBox.Show(yesNoMessage, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Display UI to allow user to select the value, which is either from a text box or a combo box.
        /// </summary>
        /// <param name="dataType">Selected data field data type</param>
        /// <param name="lookupTableName">Lookup data list name</param>
        /// <param name="lookupFieldName">Lookup data field name</param>
        /// <param name="caption">Caption</param>
        /// <returns>The user-entered or the user-selected data value</returns>
        object ICVApplication.PromptForValue(string dataType, string lookupTableName, string lookupFieldName, string caption)
        {
            PromptValueDialog dlg = new PromptValueDialog(dataType, lookupTableName, lookupFieldName, caption);

            DialogResult result = dlg.ShowDialog();

            // A null return means the dialog was cancelled, but an OK with a null DataValue also
            // returns null.
            if (result == DialogResult.OK)
            {
                return dlg.DataValue;
            }

            return null;
        }

        /// <summary>
        /// Stop debugging on StopBreak() if enabled by user.  So, if DataContextBox is
        /// enabled, run the DataContextBox, at the end of which the user has the option
        /// to continue/abort.
        /// </summary>
        /// <param name="dataViewContext">The relevant data view context</param>
        /// <param name="tableName">The sender table</param>
        /// <param name="debugMessage">The debug message</param>
        /// <returns>Returns true if user chooses to proceed, else returns false to stop</returns>
        bool ICVApplication.DebugContext(DataViewContext dataViewContext, string tableName, string debugMessage)
        {
            // With context debugging turned off, callers always proceed.
            if (UISettings.GlobalDataContextDebug)
            {
                DataContextPanel panel = new DataContextPanel(this, PrivaLiaAppClient.UserPrefsController, true);
                panel.SetDataViewContext(dataViewContext, tableName);

                StringBuilder message = new StringBuilder(debugMessage);
                if (dataViewContext.ExpressionNode != null)
                {
                    // The trail is built from the root of the expression stack, not from the
                    // current node.
                    message.Append(GetExpressionTrail(dataViewContext.ExpressionNode.Root));
                }

                DataContextForm form = new DataContextForm(panel, message.ToString());

                // The expression name appears in the title so the user can see which expression
                // stopped.
                form.Text = String.Format("{0} ({1})", Resource.String("DataContextBox.Text"), dataViewContext.ExpressionName);

                DialogResult result = form.ShowDialog();
                form.Dispose();

                // Only Abort stops the caller. OK, Cancel or closing the form all let it proceed.
                if (result == DialogResult.Abort)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
        #endregion
    }
}
