using System;

namespace PrivaLia.WinFormCore
{
	public class MultiLineMessageBox : System.Windows.Forms.Form
	{
	}
}
