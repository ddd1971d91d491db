using System;

namespace PrivaLia.AppUIWinForm
{
	public class PromptValueDialog : System.Windows.Forms.Form
	{
	}
}
