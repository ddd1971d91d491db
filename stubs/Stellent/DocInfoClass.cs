// Stand-in for Stellent.IBPM.Interop.Common.DocInfoClass, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Stellent.IBPM.Interop.Common
{
	public class DocInfoClass
	{
	}
}
