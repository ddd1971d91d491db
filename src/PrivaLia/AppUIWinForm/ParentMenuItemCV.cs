using System;
using PrivaLia.AppUICommon.Actions;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Popup menu item holding other items; when it has an action, its text, visibility and enabled
	/// state are read from the action.
	/// </summary>
	public class ParentMenuItemCV : ParentBarItem
	{
		private readonly BaseAction action;

		/// <summary>
		/// Creates an empty parent item with no action.
		/// </summary>
		public ParentMenuItemCV()
		{
		}

		/// <summary>
		/// Creates a parent item of the merge group holding the items, with separators before the
		/// given item indices; the action (may be null) gives the text and the state.
		/// </summary>
		public ParentMenuItemCV(int mergeOrder, BarItem[] items, int[] separatorIndices, BaseAction action)
		{
			this.action = action;
			MergeOrder = mergeOrder;
			if (items != null)
			{
				Items.AddRange(items);
			}
			if (separatorIndices != null)
			{
				SeparatorIndices.AddRange(separatorIndices);
			}
		}

		/// <summary>
		/// The action's menu text (the text set, without an action).
		/// </summary>
		public override string Text
		{
			get { return action != null ? action.MenuText : base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Without an action, as set; with one, shown when the action is visible and permitted.
		/// </summary>
		public override bool Visible
		{
			get
			{
				if (action == null)
				{
					return base.Visible;
				}
				action.DetermineState();
				return action.Visible && action.HasPermission;
			}
			set { base.Visible = value; }
		}

		/// <summary>
		/// Without an action, as set; with one, the action's enabled state.
		/// </summary>
		public override bool Enabled
		{
			get { return action != null ? action.Enabled : base.Enabled; }
			set { base.Enabled = value; }
		}
	}
}
