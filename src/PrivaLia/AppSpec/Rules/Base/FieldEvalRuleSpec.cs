using System;
using PrivaLia.AppSpec.DB;

namespace PrivaLia.AppSpec.Rules.Base
{
	/// <summary>
	/// A rule run for a field (entry, record creation, commits).
	/// </summary>
	[Serializable]
	public class FieldEvalRuleSpec : RuleSpec, IRuleUsesTableName
	{
		/// <summary>An empty rule (for deserialization).</summary>
		public FieldEvalRuleSpec()
		{
		}

		/// <summary>A rule of the type on the given items.</summary>
		public FieldEvalRuleSpec(RuleType ruleType, TableFieldSpec fieldName)
			: base(ruleType)
		{
			FieldName = fieldName;
		}

		/// <summary>The field.</summary>
		public TableFieldSpec FieldName { get; set; }

		/// <summary>The field's table.</summary>
		public string TableName
		{
			get { return FieldName == null ? null : FieldName.TableName; }
		}
	}
}
