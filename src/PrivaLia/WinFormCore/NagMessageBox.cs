using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// A Yes/No question with a "Don't ask me again" check box; callers remember the answer when it is ticked.
	/// </summary>
	public class NagMessageBox : Form
	{
		private readonly Label promptLabel;
		private readonly CheckBox dontAskAgainCheck;
		private readonly Button yesButton;
		private readonly Button noButton;

		/// <summary>
		/// Builds the dialog; set CaptionText and PromptText before showing it.
		/// </summary>
		public NagMessageBox()
		{
			promptLabel = new Label();
			dontAskAgainCheck = new CheckBox();
			yesButton = new Button();
			noButton = new Button();
			SuspendLayout();

			PictureBox iconBox = new PictureBox();
			iconBox.Image = SystemIcons.Question.ToBitmap();
			iconBox.SizeMode = PictureBoxSizeMode.CenterImage;
			iconBox.Location = new Point(12, 12);
			iconBox.Size = new Size(32, 32);

			promptLabel.Location = new Point(56, 12);
			promptLabel.Size = new Size(300, 60);
			promptLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
			promptLabel.TextAlign = ContentAlignment.MiddleLeft;

			dontAskAgainCheck.Text = "Don't ask me again";
			dontAskAgainCheck.AutoSize = true;
			dontAskAgainCheck.Location = new Point(12, 86);
			dontAskAgainCheck.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

			yesButton.Text = "&Yes";
			yesButton.DialogResult = DialogResult.Yes;
			yesButton.Size = new Size(75, 23);
			yesButton.Location = new Point(200, 82);
			yesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			noButton.Text = "&No";
			noButton.DialogResult = DialogResult.No;
			noButton.Size = new Size(75, 23);
			noButton.Location = new Point(281, 82);
			noButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			ClientSize = new Size(368, 117);
			Controls.Add(iconBox);
			Controls.Add(promptLabel);
			Controls.Add(dontAskAgainCheck);
			Controls.Add(yesButton);
			Controls.Add(noButton);
			AcceptButton = yesButton;
			CancelButton = noButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The window caption.
		/// </summary>
		public string CaptionText
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// The question put to the user.
		/// </summary>
		public string PromptText
		{
			get { return promptLabel.Text; }
			set { promptLabel.Text = value; }
		}

		/// <summary>
		/// True when the user ticked "Don't ask me again".
		/// </summary>
		public bool DontAskAgain
		{
			get { return dontAskAgainCheck.Checked; }
		}

		/// <summary>
		/// Anything but Yes (closing the window included) counts as No.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult != DialogResult.Yes)
			{
				DialogResult = DialogResult.No;
			}
			base.OnFormClosing(e);
		}
	}
}
