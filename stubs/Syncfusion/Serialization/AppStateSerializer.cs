// Stand-in for Syncfusion.Runtime.Serialization.AppStateSerializer, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Runtime.Serialization
{
	public class AppStateSerializer
	{
	}
}
