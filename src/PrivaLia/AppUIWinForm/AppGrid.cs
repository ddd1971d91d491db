using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppGrid : Syncfusion.Windows.Forms.Grid.GridControlBase
	{
	}
}
