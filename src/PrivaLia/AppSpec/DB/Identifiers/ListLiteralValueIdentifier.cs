using System;
using System.Collections.Generic;

namespace PrivaLia.AppSpec.DB.Identifiers
{
	/// <summary>
	/// A list of values written in the rule (e.g. lookup codes).
	/// </summary>
	[Serializable]
	public class ListLiteralValueIdentifier : DataSourceIdentifier
	{
		private readonly List<string> values = new List<string>();

		/// <summary>The values, as text.</summary>
		public List<string> Values
		{
			get { return values; }
		}
	}
}
