using System;

namespace PrivaLia.AppUIWinForm.Navigation
{
	public class DataContextPanel : System.Windows.Forms.UserControl
	{
	}
}
