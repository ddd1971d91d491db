using System;
using System.Windows.Forms;
using Keyoti.RapidSpell;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Rich text box of a sheet, bound to a field and checked by the spell checker.
	/// </summary>
	public class AppRichEdit : RichTextBox, IBindable, ISpellCheckable, ISpellCheckableTextComponent
	{
		private string tableName;
		private string fieldName;

		/// <summary>
		/// The bound table.
		/// </summary>
		public string TableName
		{
			get { return tableName; }
			set { tableName = value; }
		}

		/// <summary>
		/// The bound field.
		/// </summary>
		public string FieldName
		{
			get { return fieldName; }
			set { fieldName = value; }
		}

		/// <summary>
		/// The object through which the spell checker reads and corrects the text.
		/// </summary>
		public object GetSpellCheckAdapter()
		{
			return this;
		}
	}
}
