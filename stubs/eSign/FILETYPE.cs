// Stand-in for eSign.FILETYPE, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace eSign
{
	public enum FILETYPE
	{
	}
}
