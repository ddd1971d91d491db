using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class ShowBinderAction : BaseAction
	{
	}
}
