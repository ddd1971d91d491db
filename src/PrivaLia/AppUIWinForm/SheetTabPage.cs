using System;

namespace PrivaLia.AppUIWinForm
{
	public class SheetTabPage : Syncfusion.Windows.Forms.Tools.TabPageAdv
	{
	}
}
