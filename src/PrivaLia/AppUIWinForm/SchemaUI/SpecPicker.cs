using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing existing rule specs (conditions or outcomes) to add to a rule.
	/// </summary>
	public class SpecPicker<TSpec> : Form
	{
		private readonly CheckedListBox specList;
		private List<TSpec> chosenSpecs = new List<TSpec>();

		/// <summary>
		/// Creates the dialog over the specs, listed by their property displayMember.
		/// </summary>
		protected SpecPicker(string text, IEnumerable<TSpec> specs, string displayMember)
		{
			Text = text;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(360, 380);

			specList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false, DisplayMember = displayMember };
			foreach (TSpec spec in specs)
			{
				specList.Items.Add(spec);
			}
			Button okButton = new Button { Text = "OK" };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(specList);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The chosen specs.
		/// </summary>
		protected List<TSpec> ChosenSpecs
		{
			get { return chosenSpecs; }
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			chosenSpecs = new List<TSpec>();
			foreach (object item in specList.CheckedItems)
			{
				chosenSpecs.Add((TSpec)item);
			}
			DialogResult = DialogResult.OK;
		}
	}
}
