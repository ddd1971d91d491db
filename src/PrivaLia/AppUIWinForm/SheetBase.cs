using System;

namespace PrivaLia.AppUIWinForm
{
	public class SheetBase : System.Windows.Forms.UserControl
	{
	}
}
