using System;

namespace PrivaLia.AppUIWinForm
{
	public class ActivityOutcomePicker : System.Windows.Forms.Form
	{
	}
}
