using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using System;

namespace PrivaLia.AppUICommon.Actions.UserOptionActions
{
	/// <summary>
	/// View > Diagnostics: shows or hides the diagnostics (trace) panel; checked while it is shown.
	/// </summary>
	public class ShowDiagnosticsPanelAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the user preferences controller.
		/// </summary>
		public ShowDiagnosticsPanelAction(UserPrefsController controller)
			: base(controller)
		{
			Text = "Diagnostics";
		}

		/// <summary>
		/// The user preferences controller.
		/// </summary>
		public new UserPrefsController Controller
		{
			get { return (UserPrefsController)base.Controller; }
		}

		/// <summary>
		/// ShowDiagnosticsPanel.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.ShowDiagnosticsPanel; }
		}

		/// <summary>
		/// Checked while the user's settings show the panel.
		/// </summary>
		public override void DetermineState()
		{
			Enabled = Controller.UISettings != null;
			IsChecked = Controller.UISettings != null && Controller.UISettings.ShowDiagnosticsPanel;
		}

		/// <summary>
		/// Flips the setting and tells the views (ShowDiagnosticsPanel).
		/// </summary>
		public override void DoAction()
		{
			Controller.UISettings.ShowDiagnosticsPanel = !Controller.UISettings.ShowDiagnosticsPanel;
			Controller.UpdateUIState(UISettingsEventArgs.UISettingsHint.ShowDiagnosticsPanel);
		}
	}
}
