using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	public class ResourceGroupConfigSheet : Sheet
	{
	}
}
