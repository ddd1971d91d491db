using System;
using PrivaLia.Application;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.Utility;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// A controller of the user interface: it holds its actions, the item the user works on and the
	/// user's UI settings, and is the seam between the views and the engine.
	/// </summary>
	public abstract class BaseController
	{
		private readonly ActionCollection actions = new ActionCollection();
		private readonly CVDataProvider cvDataProvider = new CVDataProvider();

		/// <summary>
		/// The controller's actions, by ID.
		/// </summary>
		public ActionCollection Actions
		{
			get { return actions; }
		}

		/// <summary>
		/// The engine's schema and file store.
		/// </summary>
		public CVDataProvider CVDataProvider
		{
			get { return cvDataProvider; }
		}

		/// <summary>
		/// The item (binder, sheet, search, bookmark...) the user works on.
		/// </summary>
		public CVApplicationItem CurrentApplicationItem { get; set; }

		/// <summary>
		/// The user's UI settings.
		/// </summary>
		public UISettings UISettings { get; set; }

		/// <summary>
		/// Makes the item the one the user works on.
		/// </summary>
		public virtual void SetCurrentAppItem(CVApplicationItem currentAppItem)
		{
			CurrentApplicationItem = currentAppItem;
		}

		/// <summary>
		/// Creates the controller's actions; subclasses add theirs after calling the base.
		/// </summary>
		public virtual void InitializeActions()
		{
		}

		/// <summary>
		/// Sends the help of every action of the controller to the handler.
		/// </summary>
		public virtual void InitUpdateHelpEventHandlers(UpdateHelpEventHandler updateHelpEventHandler)
		{
			foreach (BaseAction action in actions)
			{
				action.UpdateHelpEvent += updateHelpEventHandler;
			}
		}

		/// <summary>
		/// Asks the user for the task id under which changes go to the repository; false when none is
		/// given. The base controller has no user interface to ask with and gives none.
		/// </summary>
		protected virtual bool PromptForTaskId(out string taskId)
		{
			taskId = null;
			return false;
		}
	}
}
