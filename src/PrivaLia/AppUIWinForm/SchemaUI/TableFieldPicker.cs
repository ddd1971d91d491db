using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppSpec.DB;
using PrivaLia.DB.Schema;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	/// <summary>
	/// Modal dialog choosing a table of the schema and, when PickFields is set, one of its fields.
	/// </summary>
	public class TableFieldPicker : Form
	{
		private readonly ComboBox tableBox;
		private readonly ComboBox fieldBox;
		private readonly Label fieldLabel;
		private TableTypes tableTypes = TableTypes.Data;
		private bool pickFields;
		private string tableName;
		private string fieldName;

		/// <summary>
		/// Creates the dialog; the tables are listed when it is shown.
		/// </summary>
		public TableFieldPicker()
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(340, 130);

			Label tableLabel = new Label { Text = "Table:", Location = new Point(12, 15), AutoSize = true };
			tableBox = new ComboBox { Location = new Point(70, 12), Width = 258, DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true };
			tableBox.SelectedIndexChanged += (sender, e) => FillFields();
			fieldLabel = new Label { Text = "Field:", Location = new Point(12, 49), AutoSize = true, Visible = false };
			fieldBox = new ComboBox { Location = new Point(70, 46), Width = 258, DropDownStyle = ComboBoxStyle.DropDownList, Sorted = true, Visible = false };
			Button okButton = new Button { Text = "OK", Location = new Point(172, 95) };
			okButton.Click += OnOk;
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 95) };

			Controls.AddRange(new Control[] { tableLabel, tableBox, fieldLabel, fieldBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The kinds of tables offered (data tables by default).
		/// </summary>
		public TableTypes TableTypes
		{
			get { return tableTypes; }
			set { tableTypes = value; }
		}

		/// <summary>
		/// True when a field of the table must be chosen too.
		/// </summary>
		public bool PickFields
		{
			get { return pickFields; }
			set { pickFields = value; }
		}

		/// <summary>
		/// The chosen table; set before showing, the table preselected.
		/// </summary>
		public string TableName
		{
			get { return tableName; }
			set { tableName = value; }
		}

		/// <summary>
		/// The chosen field; set before showing, the field preselected.
		/// </summary>
		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		/// <summary>
		/// The chosen table and field (null when no field was chosen).
		/// </summary>
		public TableFieldSpec TableFieldSpec
		{
			get
			{
				return string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(fieldName) ? null : new TableFieldSpec(tableName, fieldName);
			}
		}

		/// <summary>
		/// Lists the schema's tables, preselecting TableName and FieldName.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			fieldLabel.Visible = pickFields;
			fieldBox.Visible = pickFields;
			tableBox.Items.Clear();
			foreach (string table in SchemaManager.Schema.GetTableNames(tableTypes))
			{
				tableBox.Items.Add(table);
			}
			SelectItem(tableBox, tableName);
		}

		private void FillFields()
		{
			fieldBox.Items.Clear();
			string table = tableBox.SelectedItem as string;
			DataSet schema = SchemaManager.Schema.SchemaDataSet;
			if (!pickFields || table == null || !schema.Tables.Contains(table))
			{
				return;
			}
			foreach (DataColumn column in schema.Tables[table].Columns)
			{
				fieldBox.Items.Add(column.ColumnName);
			}
			SelectItem(fieldBox, fieldName);
		}

		private static void SelectItem(ComboBox box, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			foreach (object item in box.Items)
			{
				if (string.Equals((string)item, value, StringComparison.OrdinalIgnoreCase))
				{
					box.SelectedItem = item;
					return;
				}
			}
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			string table = tableBox.SelectedItem as string;
			string field = fieldBox.SelectedItem as string;
			if (table == null || (pickFields && field == null))
			{
				return;
			}
			tableName = table;
			fieldName = pickFields ? field : null;
			DialogResult = DialogResult.OK;
		}
	}
}
