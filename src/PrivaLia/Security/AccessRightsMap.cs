using System;
using System.Runtime.Serialization;
using PrivaLia.Utility;

namespace PrivaLia.Security
{
	/// <summary>
	/// A user's rights by application object record id.
	/// </summary>
	[Serializable]
	public class AccessRightsMap : SerializableDictionary<long, AccessRights>
	{
		/// <summary>
		/// Creates an empty map.
		/// </summary>
		public AccessRightsMap()
		{
		}

		/// <summary>
		/// Restores a map from binary serialization.
		/// </summary>
		protected AccessRightsMap(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// The rights on the object with the given record id; Undefined rights (granting nothing) when
		/// none are recorded.
		/// </summary>
		public AccessRights GetRights(long recordId)
		{
			AccessRights rights;
			if (TryGetValue(recordId, out rights) && rights != null)
				return rights;

			AccessRights undefinedRights = new AccessRights();
			undefinedRights.Undefined = true;
			return undefinedRights;
		}
	}
}
