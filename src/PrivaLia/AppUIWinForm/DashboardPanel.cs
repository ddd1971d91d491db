using System;

namespace PrivaLia.AppUIWinForm
{
	public class DashboardPanel : System.Windows.Forms.Form
	{
	}
}
