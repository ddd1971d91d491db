// Stand-in for the customer application assembly PrivaLia.Application.dll: the bound edit its sheets use.
using System.Windows.Forms;
using PrivaLia.AppUIWinForm;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// A text box bound to one field of one table; its numbers can be edited with the calculator, its text spell checked.
	/// </summary>
	public class BoundTextBox : TextBox, IBindable, IUseCalculator, ISpellCheckable
	{
		public BoundTextBox(string tableName, string fieldName)
		{
			TableName = tableName;
			FieldName = fieldName;
			Name = tableName + fieldName;
			Width = 240;
		}

		public string TableName { get; private set; }

		public string FieldName { get; private set; }
	}
}
