using System;

namespace PrivaLia.Utility
{
	public class SerializableDictionary<TKey, TValue>
	{
	}
}
