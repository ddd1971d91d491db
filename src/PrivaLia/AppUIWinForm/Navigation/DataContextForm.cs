using System;

namespace PrivaLia.AppUIWinForm.Navigation
{
	public class DataContextForm : System.Windows.Forms.Form
	{
	}
}
