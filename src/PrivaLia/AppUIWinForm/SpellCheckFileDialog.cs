using System;

namespace PrivaLia.AppUIWinForm
{
	public class SpellCheckFileDialog : System.Windows.Forms.Form
	{
	}
}
