// Stand-in for OTCLIENTSEARCHLib.ClientSearchClass, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace OTCLIENTSEARCHLib
{
	public class ClientSearchClass
	{
	}
}
