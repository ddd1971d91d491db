using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class OpenListAction : BaseAction
	{
	}
}
