using System;

namespace PrivaLia.AppUIWinForm
{
	public class SortDialog : System.Windows.Forms.Form
	{
	}
}
