using System;
using PrivaLia.AppUICommon.Actions;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Popup menu item whose text, visibility and enabled state are read from an action each time
	/// its menu is shown, and which invokes the action when clicked.
	/// </summary>
	public class MenuItemCV : BarItem
	{
		private readonly BaseAction[] actions;
		private readonly int stateActionIndex;

		/// <summary>
		/// Creates an item of the merge group bound to one action.
		/// </summary>
		public MenuItemCV(int mergeOrder, BaseAction action) : this(mergeOrder, new[] { action }, 0)
		{
		}

		/// <summary>
		/// Creates an item of the merge group that invokes every action in order when clicked; the
		/// action at stateActionIndex gives the text and the state.
		/// </summary>
		public MenuItemCV(int mergeOrder, BaseAction[] actions, int stateActionIndex)
		{
			if (actions == null || actions.Length == 0 || Array.IndexOf(actions, null) >= 0)
			{
				throw new ArgumentException("The item needs its actions.", "actions");
			}
			if (stateActionIndex < 0 || stateActionIndex >= actions.Length)
			{
				throw new ArgumentOutOfRangeException("stateActionIndex");
			}
			this.actions = actions;
			this.stateActionIndex = stateActionIndex;
			MergeOrder = mergeOrder;
			Click += OnItemClick;
		}

		/// <summary>
		/// The action that supplies the text and the state of the item.
		/// </summary>
		public BaseAction Action
		{
			get { return actions[stateActionIndex]; }
		}

		/// <summary>
		/// The action's menu text.
		/// </summary>
		public override string Text
		{
			get { return Action.MenuText; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Shown when the action, brought up to date, is visible and permitted.
		/// </summary>
		public override bool Visible
		{
			get
			{
				Action.DetermineState();
				return Action.Visible && Action.HasPermission;
			}
			set { base.Visible = value; }
		}

		/// <summary>
		/// The action's enabled state.
		/// </summary>
		public override bool Enabled
		{
			get { return Action.Enabled; }
			set { base.Enabled = value; }
		}

		private void OnItemClick(object sender, System.EventArgs e)
		{
			foreach (BaseAction action in actions)
			{
				action.Invoke();
			}
		}
	}
}
