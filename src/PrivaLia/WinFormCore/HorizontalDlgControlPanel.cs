using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// The button strip at the foot of the framework's dialogs: Help, Apply, OK and Cancel, plus a Refresh button
	/// that starts hidden. Buttons line up from the right; a hidden button leaves no gap. The owning dialog wires the clicks.
	/// </summary>
	public class HorizontalDlgControlPanel : UserControl
	{
		private readonly FlowLayoutPanel buttonFlow;
		private readonly Button okButton;
		private readonly Button cancelButton;
		private readonly Button applyButton;
		private readonly Button helpButton;
		private readonly Button refreshButton;

		/// <summary>
		/// Builds the strip with OK, Cancel, Apply and Help visible.
		/// </summary>
		public HorizontalDlgControlPanel()
		{
			buttonFlow = new FlowLayoutPanel();
			okButton = CreateButton("okButton", "OK");
			cancelButton = CreateButton("cancelButton", "Cancel");
			applyButton = CreateButton("applyButton", "&Apply");
			helpButton = CreateButton("helpButton", "&Help");
			refreshButton = CreateButton("refreshButton", "&Refresh");
			refreshButton.Visible = false;

			SuspendLayout();
			buttonFlow.SuspendLayout();
			buttonFlow.Dock = DockStyle.Fill;
			buttonFlow.FlowDirection = FlowDirection.RightToLeft;
			buttonFlow.WrapContents = false;
			buttonFlow.BackColor = Color.Transparent;
			buttonFlow.Padding = new Padding(0, 3, 0, 0);
			// Right to left: the first added sits at the right edge, so the strip reads Help, Apply, OK, Cancel and a
			// narrow strip keeps OK and Cancel in view.
			buttonFlow.Controls.Add(cancelButton);
			buttonFlow.Controls.Add(okButton);
			buttonFlow.Controls.Add(applyButton);
			buttonFlow.Controls.Add(helpButton);
			buttonFlow.Controls.Add(refreshButton);
			Controls.Add(buttonFlow);
			Name = "HorizontalDlgControlPanel";
			Size = new Size(336, 32);
			buttonFlow.ResumeLayout(false);
			ResumeLayout(false);
		}

		/// <summary>
		/// The OK button.
		/// </summary>
		public Button OKButton
		{
			get { return okButton; }
		}

		/// <summary>
		/// The Cancel button.
		/// </summary>
		public Button CancelButton
		{
			get { return cancelButton; }
		}

		/// <summary>
		/// The Apply button.
		/// </summary>
		public Button ApplyButton
		{
			get { return applyButton; }
		}

		/// <summary>
		/// The Help button.
		/// </summary>
		public Button HelpButton
		{
			get { return helpButton; }
		}

		/// <summary>
		/// The Refresh button, hidden until a dialog shows it.
		/// </summary>
		public Button RefreshButton
		{
			get { return refreshButton; }
		}

		private static Button CreateButton(string name, string text)
		{
			Button button = new Button();
			button.Name = name;
			button.Text = text;
			button.Size = new Size(75, 23);
			button.Margin = new Padding(3, 0, 3, 0);
			button.UseVisualStyleBackColor = true;
			return button;
		}
	}
}
