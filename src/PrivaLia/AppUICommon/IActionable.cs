using System;

namespace PrivaLia.AppUICommon
{
	public interface IActionable
	{
	}
}
