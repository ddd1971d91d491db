using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class ConditionPicker : System.Windows.Forms.Form
	{
	}
}
