using System;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Grid of a sheet showing the rows of a table; a context change it raises leaves its own table alone.
	/// </summary>
	public class AppGrid : Syncfusion.Windows.Forms.Grid.GridControlBase
	{
	}
}
