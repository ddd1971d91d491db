using System;

namespace PrivaLia.AppUIWinForm.SchemaUI
{
	public class LaserficheTemplateNamePicker : System.Windows.Forms.Form
	{
	}
}
