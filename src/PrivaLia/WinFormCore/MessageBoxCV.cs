using System;
using System.Windows.Forms;

namespace PrivaLia.WinFormCore
{
	/// <summary>
	/// The framework's message box: a System.Windows.Forms.MessageBox that always carries the product caption
	/// and is owned by the active form.
	/// </summary>
	public static class MessageBoxCV
	{
		/// <summary>
		/// Caption shown on every message box.
		/// </summary>
		private const string Caption = "PrivaLia";

		/// <summary>
		/// Shows an information message with an OK button.
		/// </summary>
		public static DialogResult Show(string text)
		{
			return Show(text, MessageBoxIcon.Information, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Shows a message with the given icon and buttons and returns the button the user chose.
		/// </summary>
		public static DialogResult Show(string text, MessageBoxIcon icon, MessageBoxButtons buttons)
		{
			Form owner = Form.ActiveForm;
			if (owner != null && !owner.IsDisposed && owner.Visible)
			{
				return System.Windows.Forms.MessageBox.Show(owner, text, Caption, buttons, icon);
			}
			return System.Windows.Forms.MessageBox.Show(text, Caption, buttons, icon);
		}
	}
}
