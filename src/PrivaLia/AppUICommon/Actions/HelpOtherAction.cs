using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class HelpOtherAction : BaseAction
	{
	}
}
