using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class SheetControlPicker : System.Windows.Forms.Form
	{
	}
}
