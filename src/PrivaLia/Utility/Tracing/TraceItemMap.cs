using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PrivaLia.Utility.Tracing
{
	/// <summary>
	/// Trace items of one kind, keyed by TraceObject name; a missing key gives null.
	/// </summary>
	[Serializable]
	public class TraceItemMap<T> : SerializableDictionary<string, List<T>> where T : TraceItem
	{
		/// <summary>
		/// Creates an empty map.
		/// </summary>
		public TraceItemMap()
		{
		}

		/// <summary>
		/// Restores the map from binary serialization.
		/// </summary>
		protected TraceItemMap(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// The items for the TraceObject name, or null when there are none.
		/// </summary>
		public new List<T> this[string objectType]
		{
			get
			{
				List<T> items;
				return objectType != null && TryGetValue(objectType, out items) ? items : null;
			}
			set { base[objectType] = value; }
		}
	}
}
