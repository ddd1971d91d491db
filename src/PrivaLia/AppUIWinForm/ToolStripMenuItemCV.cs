using System;

namespace PrivaLia.AppUIWinForm
{
	public class ToolStripMenuItemCV : System.Windows.Forms.ToolStripMenuItem
	{
	}
}
