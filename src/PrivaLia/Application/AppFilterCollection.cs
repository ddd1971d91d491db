using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PrivaLia.Application
{
	/// <summary>
	/// The application's named filters (filter name to condition); the application assembly's
	/// PrivaLia.CVFilterCollection fills it in Initialize.
	/// </summary>
	[Serializable]
	public class AppFilterCollection : Dictionary<string, string>
	{
		/// <summary>An empty collection.</summary>
		public AppFilterCollection()
			: base(StringComparer.OrdinalIgnoreCase)
		{
		}

		/// <summary>Restores the collection after it crossed the remoting wire.</summary>
		protected AppFilterCollection(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>Adds the application's filters; the base collection has none.</summary>
		public virtual void Initialize()
		{
		}
	}
}
