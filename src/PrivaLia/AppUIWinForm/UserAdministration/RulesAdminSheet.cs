using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUIWinForm.UserAdministration
{
	public class RulesAdminSheet : Sheet
	{
	}
}
