using System;
using PrivaLia.AppUICommon.Actions;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Action-bound menu item that is never shown; it keeps a second route to the action in the menu.
	/// </summary>
	public class HiddenToolStripMenuItemCV : ToolStripMenuItemCV
	{
		/// <summary>
		/// Creates a hidden item for the action.
		/// </summary>
		public HiddenToolStripMenuItemCV(BaseAction action) : base(action)
		{
			Visible = false;
		}

		/// <summary>
		/// Takes the enabled state from the action but stays hidden.
		/// </summary>
		public override void DetermineState()
		{
			base.DetermineState();
			Visible = false;
		}
	}
}
