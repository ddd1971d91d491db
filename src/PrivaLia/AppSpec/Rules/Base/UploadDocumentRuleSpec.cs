using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule run when a document of a table is uploaded.
	/// </summary>
	[Serializable]
	public class UploadDocumentRuleSpec : RuleSpec, IRuleUsesTableName
	{
		/// <summary>An empty rule (for deserialization).</summary>
		public UploadDocumentRuleSpec()
		{
		}

		/// <summary>A rule of the type on the given items.</summary>
		public UploadDocumentRuleSpec(RuleType ruleType, string tableName)
			: base(ruleType)
		{
			TableName = tableName;
		}

		/// <summary>The table.</summary>
		public string TableName { get; set; }
	}
}
