/*
 * Lists the fields it is given and returns the one the user picks. OK stays disabled until a field
 * is selected, and double-clicking a field confirms it. A null field list gives an empty list.
 * After ShowDialog returns OK the caller reads FieldName, which is null when nothing was picked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppSpec;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Modal dialog choosing one field from a list (the field of a new filter criterion).
	/// </summary>
	public class PivotReportFieldPicker : Form
	{
		private readonly ListBox fieldList;
		private readonly Button okButton;

		/// <summary>
		/// Creates the dialog over the fields offered.
		/// </summary>
		public PivotReportFieldPicker(List<NameAndDescription> availableFields)
		{
			Text = "Select Field";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(320, 360);

			fieldList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			if (availableFields != null)
			{
				foreach (NameAndDescription field in availableFields)
				{
					// The field objects themselves are stored, so the list shows their ToString
					// and FieldName returns the same instance.
					fieldList.Items.Add(field);
				}
			}
			// The handler reads okButton only after the constructor has assigned it.
			fieldList.SelectedIndexChanged += (sender, e) => okButton.Enabled = fieldList.SelectedItem != null;
			fieldList.DoubleClick += (sender, e) =>
			{
				if (fieldList.SelectedItem != null)
				{
					DialogResult = DialogResult.OK;
				}
			};

			okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false };
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(fieldList);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The chosen field (null when none).
		/// </summary>
		public NameAndDescription FieldName
		{
			// Null after Cancel or when no field is selected.
			get { return fieldList.SelectedItem as NameAndDescription; }
		}
	}
}
