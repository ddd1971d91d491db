using System;
using System.Collections.Generic;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.DB.Core;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// What makes rules run: the moment (rule type), the table and field concerned and the data they run on;
	/// handed to the rules engine, which picks the rules it triggers and then invokes them.
	/// </summary>
	[Serializable]
	public class RuleTrigger
	{
		[NonSerialized]
		private readonly DataViewContext context;
		[NonSerialized]
		private readonly List<RuleSpec> rules = new List<RuleSpec>();

		/// <summary>
		/// A trigger of rules of the type on the field (or table, when fieldName is null) in the context's data.
		/// </summary>
		public RuleTrigger(RuleType ruleType, DataViewContext context, string tableName, string fieldName)
		{
			RuleType = ruleType;
			this.context = context;
			TableName = tableName;
			FieldName = fieldName;
		}

		/// <summary>When the rules run.</summary>
		public RuleType RuleType { get; private set; }

		/// <summary>The table concerned; null for any.</summary>
		public string TableName { get; private set; }

		/// <summary>The field concerned; null for any field of the table.</summary>
		public string FieldName { get; private set; }

		/// <summary>The data the rules run on.</summary>
		public DataViewContext Context
		{
			get { return context; }
		}

		/// <summary>The rules the trigger triggers (set by RulesEngine.InitializeRuleTrigger).</summary>
		internal List<RuleSpec> Rules
		{
			get { return rules; }
		}
	}
}
