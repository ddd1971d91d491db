using System;

namespace PrivaLia.AppUICommon.Actions
{
	public abstract class AboutPrivaLiaAction : HelpAction
	{
	}
}
