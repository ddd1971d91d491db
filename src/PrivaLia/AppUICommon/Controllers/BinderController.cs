using PrivaLia.AppSpec.EventArguments;
using PrivaLia.Application.Reports;
using PrivaLia.AppEngine.Rules;
using PrivaLia.AppSpec.Framework;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions.BinderActions;
using PrivaLia.AppUIWinForm;
using PrivaLia.DB.Core;
using PrivaLia.Utility;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class BinderController : BaseController
	{
		public virtual void HideCurrentBinder()
		{
			throw new NotImplementedException();
		}

		public virtual void ShowCurrentBinder()
		{
			throw new NotImplementedException();
		}

		public virtual bool HasLoadedBinders()
		{
			throw new NotImplementedException();
		}

		public virtual bool HasDisplayedBinders()
		{
			throw new NotImplementedException();
		}

		public virtual bool IsActiveSheetInBinder(object sheet)
		{
			throw new NotImplementedException();
		}

		public virtual OpenBinderNewWindowAction OpenBinderNewWindowAction { get; }

		public virtual bool CurrentSheetIsReport()
		{
			throw new NotImplementedException();
		}

		public virtual bool CurrentSheetIsMap()
		{
			throw new NotImplementedException();
		}

		public virtual bool IsCurrentBinderLoaded()
		{
			throw new NotImplementedException();
		}

		public virtual bool IsCurrentSnapshotLoaded()
		{
			throw new NotImplementedException();
		}

		public virtual bool IsDisplayedInView()
		{
			throw new NotImplementedException();
		}

		public virtual void InitUpdateHelpEventHandlers(UpdateHelpEventHandler updateHelpEventHandler)
		{
			throw new NotImplementedException();
		}

		public virtual CVReport ReloadReport(string reportClassName)
		{
			throw new NotImplementedException();
		}

		public virtual void InitApplicationItemList()
		{
			throw new NotImplementedException();
		}

		public virtual UpdateHelpEventHandler UpdateHelpEventHandler { get; }

		public virtual void DeleteCurrentDesktopReport()
		{
			throw new NotImplementedException();
		}

		public virtual UIActivityCompletedHandler UIActivityCompletedHandler { get; }

		public virtual void ExportReport(ReportExportType exportFormat)
		{
			throw new NotImplementedException();
		}

		public virtual bool IsDashboardVisible()
		{
			throw new NotImplementedException();
		}

		public virtual void AddSystemConfigBinder(CVCatalogGroup cvCatalogGroup)
		{
			throw new NotImplementedException();
		}

		public virtual void AddRulesBinder(CVCatalogGroup cvCatalogGroup)
		{
			throw new NotImplementedException();
		}

		public virtual int NumberLoadedBinders()
		{
			throw new NotImplementedException();
		}

		public virtual void CreateSnapshot(string customSnapShotName)
		{
			throw new NotImplementedException();
		}

		public virtual void DeleteSnapshot()
		{
			throw new NotImplementedException();
		}

		public virtual void LoadSnapshot()
		{
			throw new NotImplementedException();
		}

		public virtual void CloseSnapshot()
		{
			throw new NotImplementedException();
		}

		public virtual void CloseAllSnapshots()
		{
			throw new NotImplementedException();
		}

		public virtual void LoadCurrentBinder(BinderManagementStatus status, string selectedSheet, DataSetCV contextDS)
		{
			throw new NotImplementedException();
		}

		public virtual void LinkSheet(string binderName, string sheetName, RuleTrigger ruleTrigger, bool commitData)
		{
			throw new NotImplementedException();
		}

		public virtual void LinkSheet(string binderName, string sheetName, GoToSheetEventArgs.PrintOption printOption, DataSetCV contextDS, RuleTrigger ruleTrigger, bool useModalWindow)
		{
			throw new NotImplementedException();
		}

		public virtual void LinkSheetByClassName(string binderName, string sheetName)
		{
			throw new NotImplementedException();
		}

		public virtual void LinkSheet(SheetNavigation sheetNavigation)
		{
			throw new NotImplementedException();
		}

		public virtual bool UnloadCurrentBinder()
		{
			throw new NotImplementedException();
		}

		public virtual bool CloseAllBinders()
		{
			throw new NotImplementedException();
		}

		public virtual bool CloseAllButCurrentBinder()
		{
			throw new NotImplementedException();
		}
	}
}
