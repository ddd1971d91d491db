using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class MultiSetValueOutcomeDialog : System.Windows.Forms.Form
	{
	}
}
