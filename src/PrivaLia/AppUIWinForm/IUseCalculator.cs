using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// A sheet control whose numeric field can be edited with the popup calculator.
	/// </summary>
	public interface IUseCalculator
	{
		/// <summary>
		/// The table of the edited field.
		/// </summary>
		string TableName { get; }

		/// <summary>
		/// The edited field.
		/// </summary>
		string FieldName { get; }
	}
}
