using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class ExpressionPicker : System.Windows.Forms.Form
	{
	}
}
