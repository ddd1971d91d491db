using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// The attribute field groups of each table, fetched from the server the first time a table is
	/// asked for.
	/// </summary>
	public class AttributeFieldGroupList
	{
		private readonly CVEngine engine;
		private readonly Dictionary<string, Collection<object>> groupsByTable =
			new Dictionary<string, Collection<object>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Creates the list asking through the given engine.
		/// </summary>
		public AttributeFieldGroupList(CVEngine engine)
		{
			this.engine = engine;
		}

		/// <summary>
		/// The attribute field groups of a table (empty when it has none).
		/// </summary>
		public Collection<object> GetAttributeFieldGroups(string tableName)
		{
			lock (groupsByTable)
			{
				Collection<object> groups;
				if (!groupsByTable.TryGetValue(tableName ?? string.Empty, out groups))
				{
					groups = new Collection<object>();
					object[] fetched = engine.GetAttributeFieldGroups(tableName);
					if (fetched != null)
					{
						foreach (object group in fetched)
							groups.Add(group);
					}
					groupsByTable[tableName ?? string.Empty] = groups;
				}
				return groups;
			}
		}
	}
}
