using System;

namespace PrivaLia.Utility
{
	public enum LayoutState
	{
	}
}
