using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppToolStrip : System.Windows.Forms.ToolStrip
	{
	}
}
