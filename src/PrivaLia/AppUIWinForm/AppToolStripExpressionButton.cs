using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppToolStripExpressionButton : System.Windows.Forms.ToolStripButton
	{
	}
}
