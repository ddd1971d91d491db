using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class MultiAddRecordOutcomeDialog : System.Windows.Forms.Form
	{
	}
}
