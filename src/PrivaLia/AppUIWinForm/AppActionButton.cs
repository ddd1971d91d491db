using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppActionButton : System.Windows.Forms.Button
	{
	}
}
