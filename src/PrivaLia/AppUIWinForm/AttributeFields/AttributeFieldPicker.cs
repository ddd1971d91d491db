using System;

namespace PrivaLia.AppUIWinForm.AttributeFields
{
	public class AttributeFieldPicker : System.Windows.Forms.Form
	{
	}
}
