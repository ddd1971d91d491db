/*
 * Asks for a name and a category for an expression. Every value of ExpressionCategory is listed,
 * and the first is selected by default. OK closes the dialog only when the trimmed name is
 * non-empty, while Cancel or Escape closes it with Cancel. The caller then reads ExpressionName
 * and Category.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.Application.Expressions.ExpressionManager;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog naming an application expression and its category.
	/// </summary>
	public class ExpressionPicker : Form
	{
		private readonly TextBox nameBox;
		private readonly ComboBox categoryBox;

		/// <summary>
		/// Creates the dialog.
		/// </summary>
		public ExpressionPicker()
		{
			Text = "Expression";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(340, 130);

			Label nameLabel = new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true };
			nameBox = new TextBox { Location = new Point(90, 12), Width = 238 };
			Label categoryLabel = new Label { Text = "Category:", Location = new Point(12, 49), AutoSize = true };
			categoryBox = new ComboBox { Location = new Point(90, 46), Width = 238, DropDownStyle = ComboBoxStyle.DropDownList };
			// Enum.GetValues returns the values ordered by their underlying numbers, so the list
			// follows that order.
			foreach (ExpressionCategory category in Enum.GetValues(typeof(ExpressionCategory)))
			{
				categoryBox.Items.Add(category);
			}
			if (categoryBox.Items.Count > 0)
			{
				categoryBox.SelectedIndex = 0;
			}
			// OK has no DialogResult of its own. Its click handler sets OK only when the input is
			// complete, so a blank name such as "   " leaves the dialog open.
			Button okButton = new Button { Text = "OK", Location = new Point(172, 95) };
			okButton.Click += (sender, e) =>
			{
				if (nameBox.Text.Trim().Length > 0 && categoryBox.SelectedItem != null)
				{
					DialogResult = DialogResult.OK;
				}
			};
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 95) };

			Controls.AddRange(new Control[] { nameLabel, nameBox, categoryLabel, categoryBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The expression's name.
		/// </summary>
		public string ExpressionName
		{
			// Trimmed, so " Total " gives "Total".
			get { return nameBox.Text.Trim(); }
		}

		/// <summary>
		/// The expression's category.
		/// </summary>
		public ExpressionCategory Category
		{
			// Falls back to the enum's default value when nothing is selected.
			get { return categoryBox.SelectedItem is ExpressionCategory ? (ExpressionCategory)categoryBox.SelectedItem : default(ExpressionCategory); }
		}
	}
}
