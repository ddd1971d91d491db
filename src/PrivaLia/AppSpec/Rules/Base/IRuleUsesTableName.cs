using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule that concerns one table.
	/// </summary>
	public interface IRuleUsesTableName
	{
		/// <summary>The table.</summary>
		string TableName { get; }
	}
}
