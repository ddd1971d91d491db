using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// Application objects of type T.
	/// </summary>
	[Serializable]
	public class AppObjectCollection<T> : Collection<T>, IAppObjectCollection
	{
		/// <summary>An empty collection.</summary>
		public AppObjectCollection()
		{
		}

		/// <summary>A collection of the objects.</summary>
		public AppObjectCollection(IEnumerable<T> objects)
		{
			if (objects != null)
			{
				foreach (T item in objects)
				{
					Add(item);
				}
			}
		}
	}
}
