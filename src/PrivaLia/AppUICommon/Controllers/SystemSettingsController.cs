using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the system settings: application updates, the caches and the spell-check
	/// settings. Updating and clearing are the program's: it implements the abstract members.
	/// </summary>
	public abstract class SystemSettingsController : BaseController
	{
		private BaseAction updateDllsAction;
		private BaseAction forceUpdateDllsAction;
		private BaseAction clearAllCacheItemsAction;

		/// <summary>
		/// The user's spell-check settings.
		/// </summary>
		public SpellCheckSettings SpellCheckSettings
		{
			get { return CVEngine.Instance.CurrentUser.UserSettings.SpellCheckSettings; }
		}

		/// <summary>
		/// Fetches the application's newer assemblies from the server; enabled while there are some.
		/// </summary>
		public BaseAction UpdateDllsAction
		{
			get { return updateDllsAction; }
		}

		/// <summary>
		/// Fetches the application's assemblies from the server even when they are not newer.
		/// </summary>
		public BaseAction ForceUpdateDllsAction
		{
			get { return forceUpdateDllsAction; }
		}

		/// <summary>
		/// Clears every cached item.
		/// </summary>
		public BaseAction ClearAllCacheItemsAction
		{
			get { return clearAllCacheItemsAction; }
		}

		/// <summary>
		/// Creates the update and cache actions.
		/// </summary>
		public override void InitializeActions()
		{
			base.InitializeActions();
			updateDllsAction = new ControllerAction(this, ActionNameCategory.UpdateDlls, "Update Application",
				() => UpdateApplication(false), () => ApplicationUpdateAvailable);
			forceUpdateDllsAction = new ControllerAction(this, ActionNameCategory.ForceUpdateDlls, "Force Update Application",
				() => UpdateApplication(true));
			clearAllCacheItemsAction = new ControllerAction(this, ActionNameCategory.ClearAllCacheItems, "Clear Cache",
				ClearAllCacheItems);
			Actions.AddRange(new BaseAction[] { updateDllsAction, forceUpdateDllsAction, clearAllCacheItemsAction });
		}

		/// <summary>
		/// Whether the server has newer application assemblies.
		/// </summary>
		public abstract bool ApplicationUpdateAvailable { get; }

		/// <summary>
		/// Fetches the application's assemblies from the server (always when forced).
		/// </summary>
		public abstract void UpdateApplication(bool forceUpdate);

		/// <summary>
		/// Clears every cached item.
		/// </summary>
		public abstract void ClearAllCacheItems();
	}
}
