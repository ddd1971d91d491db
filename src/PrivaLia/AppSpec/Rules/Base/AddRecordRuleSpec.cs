using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule run after a table's records are saved.
	/// </summary>
	[Serializable]
	public class AddRecordRuleSpec : RuleSpec, IRuleUsesTableName
	{
		/// <summary>An empty rule (for deserialization).</summary>
		public AddRecordRuleSpec()
		{
		}

		/// <summary>A rule of the type on the given items.</summary>
		public AddRecordRuleSpec(RuleType ruleType, string tableName)
			: base(ruleType)
		{
			TableName = tableName;
		}

		/// <summary>The table.</summary>
		public string TableName { get; set; }
	}
}
