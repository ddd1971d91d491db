/*
 * Asks for a template name, starting from the name it is given, with null giving an empty box. OK
 * closes the dialog only when the trimmed text is non-empty, and Cancel or Escape closes it with
 * Cancel. The caller then reads TemplateName.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog naming the Laserfiche template of a document outcome.
	/// </summary>
	public class LaserficheTemplateNamePicker : Form
	{
		private readonly TextBox templateBox;

		/// <summary>
		/// Creates the dialog, proposing the template name.
		/// </summary>
		public LaserficheTemplateNamePicker(string templateName)
		{
			Text = "Laserfiche Template";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(340, 90);

			Label templateLabel = new Label { Text = "Template:", Location = new Point(12, 15), AutoSize = true };
			templateBox = new TextBox { Location = new Point(90, 12), Width = 238, Text = templateName ?? string.Empty };
			Button okButton = new Button { Text = "OK", Location = new Point(172, 55) };
			okButton.Click += (sender, e) =>
			{
				// The property trims the text, so a name made only of spaces keeps the dialog
				// open.
				if (TemplateName.Length > 0)
				{
					DialogResult = DialogResult.OK;
				}
			};
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 55) };

			Controls.AddRange(new Control[] { templateLabel, templateBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The template's name.
		/// </summary>
		public string TemplateName
		{
			// Trimmed, so "  Invoice " gives "Invoice".
			get { return templateBox.Text.Trim(); }
		}
	}
}
