using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUICommon.Actions;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Tool strip button that takes its image (or text) and state from an action and invokes it
	/// when clicked.
	/// </summary>
	public class AppToolStripActionButton : ToolStripButton
	{
		private readonly BaseAction action;

		/// <summary>
		/// Creates a button bound to the action.
		/// </summary>
		public AppToolStripActionButton(BaseAction action)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			this.action = action;
			Text = action.Text;
			ToolTipText = action.Text;
			Image image = GetActionImage(action);
			if (image != null)
			{
				Image = image;
				DisplayStyle = ToolStripItemDisplayStyle.Image;
			}
			else
			{
				DisplayStyle = ToolStripItemDisplayStyle.Text;
			}
		}

		/// <summary>
		/// The action behind the button.
		/// </summary>
		public BaseAction Action
		{
			get { return action; }
		}

		/// <summary>
		/// Updates text, visibility, enabled and checked state from the action.
		/// </summary>
		public void DetermineState()
		{
			action.DetermineState();
			Text = action.Text;
			ToolTipText = action.Text;
			Visible = action.Visible && action.HasPermission;
			Enabled = action.Enabled;
			Checked = action.IsChecked;
		}

		/// <summary>
		/// The action's image, else its icon as an image; null when it has neither.
		/// </summary>
		internal static Image GetActionImage(BaseAction action)
		{
			if (action.Image != null)
			{
				return action.Image;
			}
			return action.Icon != null ? action.Icon.ToBitmap() : null;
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
		/// Shows the action's help while the pointer is over the button.
		/// </summary>
		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			action.UpdateHelp(Text);
		}
	}
}
