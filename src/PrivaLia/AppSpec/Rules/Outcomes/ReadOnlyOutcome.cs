using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.DB;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Makes fields read-only or writable.
	/// </summary>
	[Serializable]
	public class ReadOnlyOutcome : RuleOutcomeSpec
	{
		/// <summary>An empty outcome (for deserialization).</summary>
		public ReadOnlyOutcome()
		{
		}

		/// <summary>A MakeReadOnly or MakeWritable outcome.</summary>
		public ReadOnlyOutcome(OutcomeType outcomeType)
		{
			OutcomeType = outcomeType;
		}

		/// <summary>MakeReadOnly or MakeWritable.</summary>
		public OutcomeType OutcomeType { get; set; }

		/// <summary>The fields (an empty spec: all).</summary>
		public TableFieldSpec TargetFieldWriterParams { get; set; }
	}
}
