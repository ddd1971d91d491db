using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class OutcomePicker : System.Windows.Forms.Form
	{
	}
}
