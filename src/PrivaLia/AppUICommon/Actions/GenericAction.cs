using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class GenericAction : BaseAction
	{
	}
}
