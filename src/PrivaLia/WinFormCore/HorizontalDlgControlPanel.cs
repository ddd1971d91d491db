using System;

namespace PrivaLia.WinFormCore
{
	public class HorizontalDlgControlPanel : System.Windows.Forms.UserControl
	{
	}
}
