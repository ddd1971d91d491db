// Stand-in for Syncfusion.Runtime.Serialization.SerializeMode, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Runtime.Serialization
{
	/// <summary>
	/// Where and how an AppStateSerializer keeps its data.
	/// </summary>
	public enum SerializeMode
	{
		/// <summary>Binary (BinaryFormatter) data in a caller-supplied stream.</summary>
		BinaryFmtStream
	}
}
