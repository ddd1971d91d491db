using System;

namespace PrivaLia.AppUiWpf.Dashboard.Activity
{
	public class InputCommentDialog : System.Windows.Forms.Form
	{
	}
}
