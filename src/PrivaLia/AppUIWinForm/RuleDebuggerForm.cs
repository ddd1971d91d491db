using System;

namespace PrivaLia.AppUIWinForm
{
	public class RuleDebuggerForm : System.Windows.Forms.Form
	{
	}
}
