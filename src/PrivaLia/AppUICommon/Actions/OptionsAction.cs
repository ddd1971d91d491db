using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class OptionsAction : BaseAction
	{
	}
}
