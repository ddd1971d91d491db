/*
 * Wraps a caller's data context panel in a resizable modal window. A read-only message box sits at
 * the top and Continue and Abort buttons sit at the bottom. The caller reads DialogResult after
 * ShowDialog: OK for Continue, Abort for Abort. Enter chooses Continue. No cancel button is set,
 * so Escape does not close the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm.Navigation
{
	/// <summary>
	/// Modal window showing a message over a data context panel: Continue answers OK, Abort answers Abort.
	/// </summary>
	public class DataContextForm : Form
	{
		/// <summary>
		/// Creates the window around the panel.
		/// </summary>
		public DataContextForm(DataContextPanel dataContextPanel, string message)
		{
			if (dataContextPanel == null)
			{
				throw new ArgumentNullException("dataContextPanel");
			}
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(560, 460);

			TextBox messageBox = new TextBox
			{
				Dock = DockStyle.Top,
				Multiline = true,
				ReadOnly = true,
				ScrollBars = ScrollBars.Vertical,
				Height = 110,
				Text = message ?? string.Empty
			};
			// The caller's panel is restyled to fill the window.
			dataContextPanel.Dock = DockStyle.Fill;

			Button continueButton = new Button { Text = "Continue", DialogResult = DialogResult.OK };
			Button abortButton = new Button { Text = "Abort", DialogResult = DialogResult.Abort };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(abortButton);
			buttons.Controls.Add(continueButton);

			// Adding the panel here moves it out of any parent it had. It is added first so that
			// it is laid out after the top and bottom controls and takes the space between them.
			Controls.Add(dataContextPanel);
			Controls.Add(messageBox);
			Controls.Add(buttons);
			AcceptButton = continueButton;
		}
	}
}
