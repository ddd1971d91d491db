using System;
using PrivaLia.AppUICommon.Actions;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Popup menu item opening a drop-down (a colour picker, ...); its text and state are read from
	/// an action, which is invoked when the item is clicked.
	/// </summary>
	public class DropDownMenuItemCV : DropDownBarItem
	{
		private readonly BaseAction action;

		/// <summary>
		/// Creates a drop-down item of the merge group bound to the action.
		/// </summary>
		public DropDownMenuItemCV(int mergeOrder, BaseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			this.action = action;
			MergeOrder = mergeOrder;
			Click += OnItemClick;
		}

		/// <summary>
		/// The action's menu text.
		/// </summary>
		public override string Text
		{
			get { return action.MenuText; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Shown when the action, brought up to date, is visible and permitted.
		/// </summary>
		public override bool Visible
		{
			get
			{
				action.DetermineState();
				return action.Visible && action.HasPermission;
			}
			set { base.Visible = value; }
		}

		/// <summary>
		/// The action's enabled state.
		/// </summary>
		public override bool Enabled
		{
			get { return action.Enabled; }
			set { base.Enabled = value; }
		}

		private void OnItemClick(object sender, System.EventArgs e)
		{
			action.Invoke();
		}
	}
}
