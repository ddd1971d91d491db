using System;

namespace PrivaLia.AppUIWinForm.Navigation
{
	public class NavMenu : System.Windows.Forms.ContextMenuStrip
	{
	}
}
