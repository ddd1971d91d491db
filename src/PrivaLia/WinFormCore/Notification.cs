using System;

namespace PrivaLia.WinFormCore
{
	public class Notification : System.Windows.Forms.Form
	{
	}
}
