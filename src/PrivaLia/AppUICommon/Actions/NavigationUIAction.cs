using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class NavigationUIAction : BaseAction
	{
	}
}
