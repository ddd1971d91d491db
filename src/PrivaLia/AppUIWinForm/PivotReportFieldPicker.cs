using System;

namespace PrivaLia.AppUIWinForm
{
	public class PivotReportFieldPicker : System.Windows.Forms.Form
	{
	}
}
