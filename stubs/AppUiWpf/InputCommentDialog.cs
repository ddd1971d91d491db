// Stand-in for PrivaLia.AppUiWpf.Dashboard.Activity.InputCommentDialog, a WPF dialog that is not rebuilt here: only the members the client calls.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.AppUiWpf.Dashboard.Activity
{
	/// <summary>
	/// Asks for a comment when an activity's outcome changes: shows the old and the new outcome above an editable
	/// comment box, with OK and Cancel.
	/// </summary>
	public class InputCommentDialog : Form
	{
		private readonly Label oldOutcomeLabel;
		private readonly Label newOutcomeLabel;
		private readonly TextBox commentsEdit;
		private string oldOutcome;
		private string newOutcome;

		/// <summary>
		/// An empty dialog; set the outcomes and the starting comments before showing it.
		/// </summary>
		public InputCommentDialog()
		{
			oldOutcomeLabel = new Label();
			newOutcomeLabel = new Label();
			commentsEdit = new TextBox();
			Label commentsLabel = new Label();
			Button okButton = new Button();
			Button cancelButton = new Button();
			SuspendLayout();

			oldOutcomeLabel.Location = new Point(12, 12);
			oldOutcomeLabel.Size = new Size(376, 18);
			oldOutcomeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			newOutcomeLabel.Location = new Point(12, 34);
			newOutcomeLabel.Size = new Size(376, 18);
			newOutcomeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			commentsLabel.Text = "Comments:";
			commentsLabel.Location = new Point(12, 60);
			commentsLabel.AutoSize = true;

			commentsEdit.Multiline = true;
			commentsEdit.AcceptsReturn = true;
			commentsEdit.ScrollBars = ScrollBars.Vertical;
			commentsEdit.Location = new Point(12, 80);
			commentsEdit.Size = new Size(376, 150);
			commentsEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Size = new Size(75, 23);
			okButton.Location = new Point(232, 240);
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Size = new Size(75, 23);
			cancelButton.Location = new Point(313, 240);
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			Controls.Add(oldOutcomeLabel);
			Controls.Add(newOutcomeLabel);
			Controls.Add(commentsLabel);
			Controls.Add(commentsEdit);
			Controls.Add(okButton);
			Controls.Add(cancelButton);
			CancelButton = cancelButton;
			ClientSize = new Size(400, 275);
			Text = "Comments";
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
			PerformLayout();

			OldOutcome = string.Empty;
			NewOutcome = string.Empty;
		}

		/// <summary>
		/// The comment text as the user left it.
		/// </summary>
		public string Comments
		{
			get { return commentsEdit.Text; }
			set
			{
				commentsEdit.Text = value;
				commentsEdit.SelectionStart = commentsEdit.TextLength;
			}
		}

		/// <summary>
		/// The activity's outcome before the change.
		/// </summary>
		public string OldOutcome
		{
			get { return oldOutcome; }
			set
			{
				oldOutcome = value;
				oldOutcomeLabel.Text = "Old outcome: " + value;
			}
		}

		/// <summary>
		/// The outcome being set.
		/// </summary>
		public string NewOutcome
		{
			get { return newOutcome; }
			set
			{
				newOutcome = value;
				newOutcomeLabel.Text = "New outcome: " + value;
			}
		}

		/// <summary>
		/// The caret goes to the end of the comments, under the timestamp line the caller adds.
		/// </summary>
		protected override void OnShown(System.EventArgs e)
		{
			base.OnShown(e);
			commentsEdit.Focus();
			commentsEdit.SelectionStart = commentsEdit.TextLength;
		}
	}
}
