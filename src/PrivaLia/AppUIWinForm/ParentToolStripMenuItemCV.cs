using System;

namespace PrivaLia.AppUIWinForm
{
	public class ParentToolStripMenuItemCV : ToolStripMenuItemCV
	{
	}
}
