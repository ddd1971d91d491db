using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Actions.BinderActions
{
	public class OpenBinderNewWindowAction : BaseAction
	{
	}
}
