using System;

namespace PrivaLia.AppSpec.DB.Identifiers
{
	/// <summary>
	/// A value written in the rule.
	/// </summary>
	[Serializable]
	public class LiteralValueIdentifier : DataSourceIdentifier
	{
		/// <summary>The value, as text.</summary>
		public string Value { get; set; }
	}
}
