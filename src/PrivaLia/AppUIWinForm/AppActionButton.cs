using System;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Push button that takes its text and state from an action and invokes it when clicked.
	/// </summary>
	public class AppActionButton : Button, IActionable
	{
		private readonly BaseAction action;

		/// <summary>
		/// Creates a button bound to the action.
		/// </summary>
		public AppActionButton(BaseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			this.action = action;
			Text = action.Text;
			Name = action.Text;
		}

		/// <summary>
		/// The action behind the button.
		/// </summary>
		public BaseAction Action
		{
			get { return action; }
		}

		/// <summary>
		/// Updates text, visibility and enabled state from the action.
		/// </summary>
		public void DetermineState()
		{
			action.DetermineState();
			Text = action.Text;
			Visible = action.Visible && action.HasPermission;
			Enabled = action.Enabled;
		}

		/// <summary>
		/// Invokes the action.
		/// </summary>
		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick(e);
			action.Invoke();
		}

		/// <summary>
		/// Shows the action's help while the pointer rests on the button.
		/// </summary>
		protected override void OnMouseHover(System.EventArgs e)
		{
			base.OnMouseHover(e);
			action.UpdateHelp(Text);
		}
	}
}
