using System;
using System.Collections;

namespace PrivaLia.AppSpec
{
	/// <summary>
	/// A collection of application objects of one type.
	/// </summary>
	public interface IAppObjectCollection : IEnumerable
	{
		/// <summary>The number of objects.</summary>
		int Count { get; }
	}
}
