using System;
using System.Collections.Generic;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// The errors the server reported for a commit: per table, per record key, a message.
	/// </summary>
	[Serializable]
	public class CommitErrorMap
	{
		private readonly Dictionary<string, Dictionary<string, string>> errors =
			new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The number of records with an error.</summary>
		public int Count
		{
			get
			{
				int count = 0;
				foreach (Dictionary<string, string> tableErrors in errors.Values)
				{
					count += tableErrors.Count;
				}
				return count;
			}
		}

		/// <summary>The tables with an error.</summary>
		public ICollection<string> TableNames
		{
			get { return errors.Keys; }
		}

		/// <summary>Records the error of a record (a later error for the same record replaces it).</summary>
		public void Add(string tableName, string recordKey, string message)
		{
			Dictionary<string, string> tableErrors;
			if (!errors.TryGetValue(tableName, out tableErrors))
			{
				tableErrors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				errors.Add(tableName, tableErrors);
			}
			tableErrors[recordKey ?? string.Empty] = message;
		}

		/// <summary>The table's errors by record key; empty when it has none.</summary>
		public IDictionary<string, string> GetErrors(string tableName)
		{
			Dictionary<string, string> tableErrors;
			return tableName != null && errors.TryGetValue(tableName, out tableErrors)
				? tableErrors
				: new Dictionary<string, string>();
		}
	}
}
