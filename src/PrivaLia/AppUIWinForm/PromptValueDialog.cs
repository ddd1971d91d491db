using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.DB.Core;
using PrivaLia.Utility;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Modal dialog asking the user for one value of a data type (an expression's prompt).
	/// </summary>
	public class PromptValueDialog : Form
	{
		private readonly Type valueType;
		private readonly Control valueBox;
		private readonly Label errorLabel;
		private object dataValue;

		/// <summary>
		/// Creates the dialog for a value of the type (a .NET type name such as System.Int32 or
		/// Int32); a lookup table and field offer the lookup's values to pick from.
		/// </summary>
		public PromptValueDialog(string dataType, string lookupTableName, string lookupFieldName, string caption)
		{
			valueType = ResolveType(dataType);

			Text = string.IsNullOrEmpty(caption) ? "Enter Value" : caption;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(340, 110);

			Label prompt = new Label { Text = string.IsNullOrEmpty(caption) ? "Value:" : caption, Location = new Point(12, 12), AutoSize = true };
			if (string.IsNullOrEmpty(lookupTableName))
			{
				valueBox = new TextBox();
			}
			else
			{
				// The lookup's values (from the client's data store) to choose from.
				ComboBox lookupBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
				DataTable lookup = new DataViewContext(CVEngine.Instance.DataEngine.FormsDS).GetLookupTable(lookupTableName);
				foreach (DataRow row in lookup.Rows)
				{
					lookupBox.Items.Add(Convert.ToString(row[lookupFieldName]));
				}
				valueBox = lookupBox;
			}
			valueBox.SetBounds(12, 34, 316, 21);
			valueBox.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			errorLabel = new Label { Location = new Point(12, 58), AutoSize = true, ForeColor = Color.DarkRed };
			Button okButton = new Button { Text = "OK", Location = new Point(172, 78) };
			Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 78) };
			okButton.Click += OnOk;

			Controls.AddRange(new Control[] { prompt, valueBox, errorLabel, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>
		/// The value entered, converted to the data type (null for an empty entry).
		/// </summary>
		public object DataValue
		{
			get { return dataValue; }
		}

		private void OnOk(object sender, System.EventArgs e)
		{
			object value;
			if (valueBox.Text.Length == 0)
			{
				dataValue = null;
			}
			else if (valueType == typeof(string))
			{
				dataValue = valueBox.Text;
			}
			else if (StringUtil.TryParseToType(valueBox.Text, valueType, out value, true))
			{
				dataValue = value;
			}
			else
			{
				errorLabel.Text = string.Format("\"{0}\" is not a valid {1}.", valueBox.Text, valueType.Name);
				return;
			}
			DialogResult = DialogResult.OK;
		}

		private static Type ResolveType(string dataType)
		{
			if (string.IsNullOrEmpty(dataType))
			{
				return typeof(string);
			}
			Type type = Type.GetType(dataType, false, true) ?? Type.GetType("System." + dataType, false, true);
			return type ?? typeof(string);
		}
	}
}
