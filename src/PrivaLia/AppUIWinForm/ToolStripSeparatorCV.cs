using System;

namespace PrivaLia.AppUIWinForm
{
	public class ToolStripSeparatorCV : System.Windows.Forms.ToolStripSeparator
	{
	}
}
