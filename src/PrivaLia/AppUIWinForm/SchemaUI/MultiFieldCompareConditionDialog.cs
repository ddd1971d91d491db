using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class MultiFieldCompareConditionDialog : System.Windows.Forms.Form
	{
	}
}
