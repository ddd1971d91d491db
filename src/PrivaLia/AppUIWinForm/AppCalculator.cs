using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// The popup calculator the data controller shows over a numeric field of a sheet.
	/// </summary>
	public class AppCalculator : Syncfusion.Windows.Forms.Tools.PopupCalculator
	{
	}
}
