using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	public class AttributeConfigSheet : Sheet
	{
	}
}
