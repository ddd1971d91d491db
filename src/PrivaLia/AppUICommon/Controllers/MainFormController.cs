using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class MainFormController : BaseController
	{
		public virtual void ToggleMaximizedWorkspace()
		{
			throw new NotImplementedException();
		}

		public virtual bool IsWorkspaceMaximized()
		{
			throw new NotImplementedException();
		}

		public virtual void ExitApplication()
		{
			throw new NotImplementedException();
		}

		public virtual void ToggleApplicationCatalog()
		{
			throw new NotImplementedException();
		}

		public virtual void ToggleNavigationPanel()
		{
			throw new NotImplementedException();
		}

		public virtual void ToggleHelpPanel()
		{
			throw new NotImplementedException();
		}

		public virtual void ActivateHelpPanel()
		{
			throw new NotImplementedException();
		}

		public virtual bool NavPanelVisible { get; }

		public virtual bool HelpPanelVisible { get; }

		public virtual bool ApplicationCatalogVisible { get; }

		public virtual string ApplicationCatalogName { get; }

		public virtual void TogglePendingData()
		{
			throw new NotImplementedException();
		}

		public virtual void ShowDashboardManager()
		{
			throw new NotImplementedException();
		}

		public virtual bool IsPendingDataTabVisible()
		{
			throw new NotImplementedException();
		}
	}
}
