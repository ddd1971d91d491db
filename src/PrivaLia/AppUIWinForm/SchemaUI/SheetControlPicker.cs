/*
 * Lets the user pick a sheet class of the application assembly and, optionally, a named control on
 * it. On load, OnLoad uses reflection to collect every concrete SheetBase type whose name starts
 * with "Sheet_", keys it by the rest of the name, and lists those names. Selecting a sheet briefly
 * constructs an instance to gather the names of all controls nested inside it. OK copies the
 * choices into SheetName and ControlName. HideControlName must be set before the dialog is shown,
 * because OnLoad reads it to hide the control row and FillControls reads it to skip building that
 * row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing a sheet of the application assembly (class PrivaLia.AppClient.Sheet_Name)
	/// and, unless HideControlName is set, one of its named controls.
	/// </summary>
	public class SheetControlPicker : Form
	{
		private const string SheetClassPrefix = "Sheet_";

		/// <summary>
		/// Maps a displayed sheet name back to its type, with case-insensitive lookup.
		/// </summary>
		private readonly Dictionary<string, Type> sheetTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		private readonly ComboBox sheetBox;
		private readonly ComboBox controlBox;
		private readonly Label controlLabel;
		/// <summary>
		/// Read in OnLoad, FillControls and OnOk, so set it before showing the dialog.
		/// </summary>
		private bool hideControlName;
		/// <summary>
		/// Both results stay null until OK succeeds.
		/// </summary>
		private string sheetName;
		private string controlName;

		/// <summary>
		/// Creates the dialog; the sheets are listed when it is shown.
		/// </summary>
		public SheetControlPicker()
		{
			Text = "Sheet";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(340, 130);

			Label sheetLabel = new Label { Text = "Sheet:", Location = new Point(12, 15), AutoSize = true };
			sheetBox = new ComboBox { Location = new Point(80, 12), Width = 248, DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true };
			sheetBox.SelectedIndexChanged += (sender, e) => FillControls();
			controlLabel = new Label { Text = "Control:", Location = new Point(12, 49), AutoSize = true };
			controlBox = new ComboBox { Location = new Point(80, 46), Width = 248, DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true };
			Button okButton = new Button { Text = "OK", Location = new Point(172, 95) };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 95) };

			Controls.AddRange(new Control[] { sheetLabel, sheetBox, controlLabel, controlBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// True when only a sheet is chosen.
		/// </summary>
		public bool HideControlName
		{
			get { return hideControlName; }
			set { hideControlName = value; }
		}

		/// <summary>
		/// The chosen sheet's name (its class name without "Sheet_").
		/// </summary>
		public string SheetName
		{
			get { return sheetName; }
		}

		/// <summary>
		/// The chosen control's name (null when HideControlName is set).
		/// </summary>
		public string ControlName
		{
			get { return controlName; }
		}

		/// <summary>
		/// Lists the sheets of the application assembly.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			controlLabel.Visible = !hideControlName;
			controlBox.Visible = !hideControlName;
			sheetTypes.Clear();
			sheetBox.Items.Clear();
			Assembly assembly = CVEngine.Instance.GetApplicationAssembly(false);
			// Without an application assembly the sheet list stays empty, and OK cannot succeed
			// because no sheet can be selected.
			if (assembly == null)
			{
				return;
			}
			foreach (Type type in assembly.GetTypes())
			{
				// For example, a concrete class named Sheet_Orders is listed as "Orders"; abstract
				// types are skipped because Activator cannot construct them.
				if (typeof(SheetBase).IsAssignableFrom(type) && !type.IsAbstract && type.Name.StartsWith(SheetClassPrefix, StringComparison.Ordinal))
				{
					string name = type.Name.Substring(SheetClassPrefix.Length);
					sheetTypes[name] = type;
					sheetBox.Items.Add(name);
				}
			}
		}

		private void FillControls()
		{
			controlBox.Items.Clear();
			Type type;
			string name = sheetBox.SelectedItem as string;
			// When control names are hidden, no sheet is constructed at all.
			if (hideControlName || name == null || !sheetTypes.TryGetValue(name, out type))
			{
				return;
			}
			// Each selection change runs the sheet's constructor just to read its control tree,
			// and disposes the instance right after.
			using (Control sheet = (Control)Activator.CreateInstance(type))
			{
				AddControlNames(sheet);
			}
		}

		private void AddControlNames(Control parent)
		{
			foreach (Control control in parent.Controls)
			{
				// Walks the tree depth-first so that controls inside containers are found too;
				// unnamed controls are skipped, and a name used more than once is listed once.
				if (!string.IsNullOrEmpty(control.Name) && !controlBox.Items.Contains(control.Name))
				{
					controlBox.Items.Add(control.Name);
				}
				AddControlNames(control);
			}
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			string sheet = sheetBox.SelectedItem as string;
			string control = controlBox.SelectedItem as string;
			// With a control required but not chosen, or with no sheet chosen, the method returns
			// and the dialog stays open.
			if (sheet == null || (!hideControlName && control == null))
			{
				return;
			}
			sheetName = sheet;
			controlName = hideControlName ? null : control;
			DialogResult = DialogResult.OK;
		}
	}
}
