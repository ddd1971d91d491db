using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppCalculator : Syncfusion.Windows.Forms.Tools.PopupCalculator
	{
	}
}
