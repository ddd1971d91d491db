using System;

namespace PrivaLia.WinFormCore
{
	public class BrowserPanel : System.Windows.Forms.UserControl
	{
	}
}
