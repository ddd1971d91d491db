using PrivaLia.Application;
using PrivaLia.Application.Expressions.ExpressionManager;
using PrivaLia.Application.Navigation;
using PrivaLia.AppEngine.BusinessDomain;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppUIWinForm;
using PrivaLia.DB.Core;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class DataController : BaseController
	{
		public virtual void NotifyUserOfConflicts(object sender, CommitErrorEventArgs eventArgs)
		{
			throw new NotImplementedException();
		}

		public virtual long GetCurrentSheetID()
		{
			throw new NotImplementedException();
		}

		public virtual long GetCurrentBinderID()
		{
			throw new NotImplementedException();
		}

		public virtual object ChangeContextOnActiveSheet(object sender, ContextChangedEventArgs e)
		{
			throw new NotImplementedException();
		}

		public virtual bool IsSheetHandler(object appObjectSheet, object target)
		{
			throw new NotImplementedException();
		}

		protected virtual AppFilterCollection GetFilterCollection()
		{
			throw new NotImplementedException();
		}

		protected virtual void DataError(string caption, string errorMessage)
		{
			throw new NotImplementedException();
		}

		public virtual NameAndDescription SelectFieldForNewFilterCriteria(List<NameAndDescription> availableFields)
		{
			throw new NotImplementedException();
		}

		protected virtual string SelectOutcomeCode(Activity activity, DataViewContext context)
		{
			throw new NotImplementedException();
		}

		protected virtual StringCollection GetSelectedAttributeFields(string tableName, string fieldName, bool settingValues)
		{
			throw new NotImplementedException();
		}

		public virtual void UseCalculator(IUseCalculator calculatorControl)
		{
			throw new NotImplementedException();
		}

		public virtual void SortTable(string tableName)
		{
			throw new NotImplementedException();
		}

		public virtual void SpellCheckControl(ISpellCheckable spellCheckableControl)
		{
			throw new NotImplementedException();
		}

		protected virtual bool EditSearchProperties(DBSearch search)
		{
			throw new NotImplementedException();
		}

		protected virtual void SearchCompleted()
		{
			throw new NotImplementedException();
		}

		public virtual bool DeleteRecord(string tableName, bool enforceRecordSecurity)
		{
			throw new NotImplementedException();
		}

		public virtual void ExportDataGridToExcel(object grid)
		{
			throw new NotImplementedException();
		}

		public virtual ExpressionInstance FireExpression(string expressionName, ExpressionCategory category, RuleTrigger ruleTrigger, bool ignoreContextChange, bool allowUIBinding, object sender)
		{
			throw new NotImplementedException();
		}

		public virtual ExpressionInstance FireExpression(DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
		{
			throw new NotImplementedException();
		}

		public virtual bool SetFieldValueAndFireExpression(string tableName, string fieldName, object value, DataViewContext dataViewContext, string expressionName, ExpressionCategory category)
		{
			throw new NotImplementedException();
		}

		public virtual void PrintGrid(object grid)
		{
			throw new NotImplementedException();
		}

		public virtual void SetCurrentNavItem(CVNavItem navItem)
		{
			throw new NotImplementedException();
		}

		public virtual void DriveContextFromSnapshot()
		{
			throw new NotImplementedException();
		}

		public virtual void LoadSearch()
		{
			throw new NotImplementedException();
		}

		public virtual void LoadList()
		{
			throw new NotImplementedException();
		}

		public virtual void LoadSearch(string tableName, string fieldName)
		{
			throw new NotImplementedException();
		}

		public virtual void UnloadSearch()
		{
			throw new NotImplementedException();
		}

		public virtual void UnloadAllSearches()
		{
			throw new NotImplementedException();
		}

		public virtual void UnloadList()
		{
			throw new NotImplementedException();
		}

		protected virtual TechnologyPlatform GetTechnologyPlatform()
		{
			throw new NotImplementedException();
		}

		protected virtual string[] SelectFiles(string initialDir, bool multiFileSelect)
		{
			throw new NotImplementedException();
		}

		protected virtual string SelectFolder(string initialDir)
		{
			throw new NotImplementedException();
		}

		public virtual void SearchData(bool blanksAllowedInSql)
		{
			throw new NotImplementedException();
		}

		public virtual void ShowNotification(string notificationMessage)
		{
			throw new NotImplementedException();
		}

		public virtual string GetCurrentTable()
		{
			throw new NotImplementedException();
		}

		public virtual Control GetCurrentControl()
		{
			throw new NotImplementedException();
		}

		public virtual IBindable GetIBindableControl()
		{
			throw new NotImplementedException();
		}
	}
}
