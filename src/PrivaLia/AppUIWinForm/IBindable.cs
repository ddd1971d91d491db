using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// A sheet control bound to one field of one table of the sheet's data.
	/// </summary>
	public interface IBindable
	{
		/// <summary>
		/// The bound table.
		/// </summary>
		string TableName { get; }

		/// <summary>
		/// The bound field.
		/// </summary>
		string FieldName { get; }
	}
}
