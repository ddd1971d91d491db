using System;

namespace PrivaLia.AppUICommon.Actions
{
	public enum ActionNameCategory
	{
	}
}
