using System;

namespace PrivaLia.AppUIWinForm
{
	public class BinderPanel : System.Windows.Forms.Form
	{
	}
}
