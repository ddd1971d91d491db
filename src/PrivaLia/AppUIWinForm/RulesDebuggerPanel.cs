using System;

namespace PrivaLia.AppUIWinForm
{
	public class RulesDebuggerPanel : System.Windows.Forms.UserControl
	{
	}
}
