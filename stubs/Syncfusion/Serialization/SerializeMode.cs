// Stand-in for Syncfusion.Runtime.Serialization.SerializeMode, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Runtime.Serialization
{
	public enum SerializeMode
	{
	}
}
