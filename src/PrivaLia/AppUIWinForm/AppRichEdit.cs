using System;

namespace PrivaLia.AppUIWinForm
{
	public class AppRichEdit : System.Windows.Forms.RichTextBox
	{
	}
}
