using System;

namespace PrivaLia.AppUICommon.Actions
{
	public class OpenSearchAction : BaseAction
	{
	}
}
