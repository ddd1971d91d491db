using System;

namespace PrivaLia.Utility
{
	public enum BinderManagementStatus
	{
	}
}
