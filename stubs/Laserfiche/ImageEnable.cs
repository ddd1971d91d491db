// Stand-in for LFIMAGEENABLE80Lib.ImageEnable, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace LFIMAGEENABLE80Lib
{
	public interface ImageEnable
	{
	}
}
