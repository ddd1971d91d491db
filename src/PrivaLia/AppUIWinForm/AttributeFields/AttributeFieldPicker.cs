using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUIWinForm.AttributeFields
{
	/// <summary>
	/// Modal dialog choosing the attribute fields of a table to set or to copy.
	/// </summary>
	public class AttributeFieldPicker : Form
	{
		private readonly CheckedListBox fieldList;
		private StringCollection attributeFieldsCollection;
		private string tableName;
		private DataController dataController;
		private bool settingValues;

		/// <summary>
		/// Creates the dialog; the fields are given with BindItems.
		/// </summary>
		public AttributeFieldPicker()
		{
			Text = "Attribute Fields";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			ClientSize = new Size(320, 360);

			fieldList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			Button okButton = new Button { Text = "OK" };
			okButton.Click += OnOk;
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
		/// The table of the attribute fields.
		/// </summary>
		public string TableName
		{
			get { return tableName; }
			set
			{
				tableName = value;
				UpdateTitle();
			}
		}

		/// <summary>
		/// The data controller the fields belong to.
		/// </summary>
		public DataController DataController
		{
			get { return dataController; }
			set { dataController = value; }
		}

		/// <summary>
		/// True when the chosen fields are to be set, false when they are to be copied.
		/// </summary>
		public bool SettingValues
		{
			get { return settingValues; }
			set
			{
				settingValues = value;
				UpdateTitle();
			}
		}

		/// <summary>
		/// The chosen fields; before BindItems, the fields to check (all are checked when null).
		/// </summary>
		public StringCollection AttributeFieldsCollection
		{
			get { return attributeFieldsCollection; }
			set { attributeFieldsCollection = value; }
		}

		/// <summary>
		/// Lists the table's attribute fields, checking the preselected ones.
		/// </summary>
		public void BindItems(StringCollection attributeFields, Collection<object> attributeFieldGroups)
		{
			fieldList.Items.Clear();
			if (attributeFields == null)
			{
				return;
			}
			foreach (string field in attributeFields)
			{
				bool check = attributeFieldsCollection == null || attributeFieldsCollection.Contains(field);
				fieldList.Items.Add(field, check);
			}
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			StringCollection chosen = new StringCollection();
			foreach (object item in fieldList.CheckedItems)
			{
				chosen.Add(item.ToString());
			}
			attributeFieldsCollection = chosen;
			DialogResult = DialogResult.OK;
		}

		private void UpdateTitle()
		{
			string action = settingValues ? "Set" : "Copy";
			Text = string.IsNullOrEmpty(tableName) ? action + " Attribute Fields" : string.Format("{0} Attribute Fields of {1}", action, tableName);
		}
	}
}
