using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class TableFieldPicker : System.Windows.Forms.Form
	{
	}
}
