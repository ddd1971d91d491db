using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// One key of a table's sort order: a field and its direction.
	/// </summary>
	[Serializable]
	public class SortInfo
	{
		private readonly string fieldName;
		private readonly bool descending;

		/// <summary>
		/// Creates a sort key.
		/// </summary>
		public SortInfo(string fieldName, bool descending)
		{
			this.fieldName = fieldName;
			this.descending = descending;
		}

		/// <summary>
		/// The sorted field.
		/// </summary>
		public string FieldName
		{
			get { return fieldName; }
		}

		/// <summary>
		/// True for a descending order.
		/// </summary>
		public bool Descending
		{
			get { return descending; }
		}
	}
}
