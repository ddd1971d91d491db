using System;

namespace PrivaLia.AppUIWinForm
{
	public class HiddenToolStripMenuItemCV : ToolStripMenuItemCV
	{
	}
}
