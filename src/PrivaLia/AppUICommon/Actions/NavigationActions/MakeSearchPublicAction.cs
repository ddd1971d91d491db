using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Actions.NavigationActions
{
	public class MakeSearchPublicAction : BaseAction
	{
	}
}
