/*
 * A modeless window with a read-only, scrolling, word-wrapped text box that keeps a log of
 * messages. Because the constructor is private, windows come only from ShowModelessMessage. That
 * method sizes the window, lays out its controls, puts in the first text, and shows it without
 * blocking. The returned instance lets the caller add later messages with AppendMessage. Enter,
 * Escape and the OK button all close the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// A resizable modeless message window with a scrolling read-only text; later messages are appended to it.
	/// </summary>
	public class MultiLineMessageBox : Form
	{
		private readonly TextBox messageText;
		private readonly Button okButton;

		private MultiLineMessageBox()
		{
			messageText = new TextBox();
			okButton = new Button();
			// Layout is suspended while the controls are configured; ResumeLayout(false) skips an
			// immediate layout pass, because LayoutControls positions the controls after the final
			// size is set.
			SuspendLayout();

			messageText.Multiline = true;
			messageText.ReadOnly = true;
			messageText.ScrollBars = ScrollBars.Vertical;
			messageText.WordWrap = true;
			messageText.BackColor = SystemColors.Window;
			messageText.Location = new Point(8, 8);
			messageText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;

			okButton.Text = "OK";
			okButton.Size = new Size(75, 23);
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.Click += OnOKButtonClick;

			Controls.Add(messageText);
			Controls.Add(okButton);
			AcceptButton = okButton;
			// OK is also the cancel button, so Escape closes the window through the same click
			// handler.
			CancelButton = okButton;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			ShowIcon = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}

		/// <summary>
		/// Shows text in a new modeless window of the given size, owned by owner, and returns the window.
		/// </summary>
		public static MultiLineMessageBox ShowModelessMessage(Form owner, string text, string title, int width, int height)
		{
			MultiLineMessageBox box = new MultiLineMessageBox();
			box.Text = title;
			box.Size = new Size(width, height);
			// This must follow the Size assignment, because the positions are computed from the
			// final ClientSize; the anchors then keep them in place when the user resizes.
			box.LayoutControls();
			box.messageText.Text = NormalizeNewLines(text);
			// An empty selection at the start keeps the text from appearing highlighted.
			box.messageText.Select(0, 0);
			if (owner != null && !owner.IsDisposed)
			{
				box.StartPosition = FormStartPosition.Manual;
				// Centers the window on the owner; for example, an 800x600 owner at (100,50) and a
				// 400x300 box give (300,200). A box larger than the owner is clamped to the
				// owner's top-left corner.
				box.Location = new Point(owner.Left + Math.Max(0, (owner.Width - box.Width) / 2),
					owner.Top + Math.Max(0, (owner.Height - box.Height) / 2));
				box.Show(owner);
			}
			else
			{
				// With no owner, or a disposed one, the window is centered on the screen and shown
				// without an owner.
				box.StartPosition = FormStartPosition.CenterScreen;
				box.Show();
			}
			return box;
		}

		/// <summary>
		/// Adds a message below the ones already shown and scrolls to it.
		/// </summary>
		public void AppendMessage(string message)
		{
			// Adds a blank line between messages, but none before the first message.
			if (messageText.TextLength > 0)
			{
				messageText.AppendText(Environment.NewLine + Environment.NewLine);
			}
			messageText.AppendText(NormalizeNewLines(message));
			// Moves the caret to the end so that ScrollToCaret brings the new message into view.
			messageText.SelectionStart = messageText.TextLength;
			messageText.ScrollToCaret();
		}

		private void LayoutControls()
		{
			Size client = ClientSize;
			// For example, a 400x300 client area puts the button at (317,269) and makes the text
			// 384x253.
			okButton.Location = new Point(client.Width - okButton.Width - 8, client.Height - okButton.Height - 8);
			messageText.Size = new Size(client.Width - 16, okButton.Top - 16);
		}

		private void OnOKButtonClick(object sender, System.EventArgs e)
		{
			Close();
		}

		private static string NormalizeNewLines(string text)
		{
			if (text == null)
			{
				return string.Empty;
			}
			// \r\n is collapsed first so it is not turned into two line breaks, then any lone \r
			// or \n is normalized; null becomes an empty string.
			return text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", Environment.NewLine);
		}
	}
}
