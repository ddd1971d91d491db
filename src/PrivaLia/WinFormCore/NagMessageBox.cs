using System;

namespace PrivaLia.WinFormCore
{
	public class NagMessageBox : System.Windows.Forms.Form
	{
	}
}
