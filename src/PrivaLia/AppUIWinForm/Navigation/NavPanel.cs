using System;

namespace PrivaLia.AppUIWinForm.Navigation
{
	public class NavPanel : System.Windows.Forms.UserControl
	{
	}
}
