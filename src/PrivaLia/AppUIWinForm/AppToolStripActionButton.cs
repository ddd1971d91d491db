using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppToolStripActionButton : System.Windows.Forms.ToolStripButton
	{
	}
}
