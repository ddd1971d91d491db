using PrivaLia.AppUICommon.Actions;
using System;

namespace PrivaLia.AppUICommon.Actions.FormControlActions
{
	public class HelpTopicsAction : BaseAction
	{
	}
}
