using System;
using System.Windows.Forms;
using PrivaLia.AppUICommon.Actions;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Menu strip item that takes its text, image, enabled, visible and checked state from an action
	/// and invokes the action when clicked.
	/// </summary>
	public class ToolStripMenuItemCV : ToolStripMenuItem
	{
		private readonly BaseAction[] actions;
		private readonly int stateActionIndex;
		private bool wasDynamicallyInserted;

		/// <summary>
		/// Creates an item with no action (a plain parent item).
		/// </summary>
		protected ToolStripMenuItemCV()
		{
			actions = new BaseAction[0];
		}

		/// <summary>
		/// Creates an item bound to one action.
		/// </summary>
		public ToolStripMenuItemCV(BaseAction action) : this(0, new[] { action })
		{
		}

		/// <summary>
		/// Creates an item that invokes every action in order when clicked; the action at
		/// stateActionIndex gives the text, the state and the help.
		/// </summary>
		public ToolStripMenuItemCV(int stateActionIndex, BaseAction[] actions)
		{
			if (actions == null || actions.Length == 0)
			{
				throw new ArgumentException("At least one action is required.", "actions");
			}
			if (stateActionIndex < 0 || stateActionIndex >= actions.Length)
			{
				throw new ArgumentOutOfRangeException("stateActionIndex");
			}
			this.actions = actions;
			this.stateActionIndex = stateActionIndex;
			Text = Action.MenuText;
			Image = AppToolStripActionButton.GetActionImage(Action);
		}

		/// <summary>
		/// The action that supplies the text and the state of this item (null for a plain parent item).
		/// </summary>
		public BaseAction Action
		{
			get { return actions.Length > 0 ? actions[stateActionIndex] : null; }
		}

		/// <summary>
		/// True when the item was added while its menu opened; such items are removed when it closes.
		/// </summary>
		public bool WasDynamicallyInserted
		{
			get { return wasDynamicallyInserted; }
			set { wasDynamicallyInserted = value; }
		}

		/// <summary>
		/// Updates text, visibility, enabled and checked state from the action.
		/// </summary>
		public virtual void DetermineState()
		{
			BaseAction action = Action;
			if (action == null)
			{
				return;
			}
			action.DetermineState();
			Text = action.MenuText;
			Visible = action.Visible && action.HasPermission;
			Enabled = action.Enabled;
			Checked = action.IsChecked;
		}

		/// <summary>
		/// Updates the state of the action-bound children before the drop-down shows.
		/// </summary>
		protected override void OnDropDownShow(System.EventArgs e)
		{
			base.OnDropDownShow(e);
			foreach (ToolStripItem item in DropDownItems)
			{
				ToolStripMenuItemCV menuItem = item as ToolStripMenuItemCV;
				if (menuItem != null)
				{
					menuItem.DetermineState();
				}
			}
		}

		/// <summary>
		/// Invokes the actions in order.
		/// </summary>
		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick(e);
			foreach (BaseAction action in actions)
			{
				action.Invoke();
			}
		}

		/// <summary>
		/// Shows the action's help while the pointer is over the item.
		/// </summary>
		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			BaseAction action = Action;
			if (action != null)
			{
				action.UpdateHelp(Text);
			}
		}
	}
}
