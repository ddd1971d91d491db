using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.DB;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Makes a field required.
	/// </summary>
	[Serializable]
	public class RequiredFieldOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>The field.</summary>
		public TableFieldSpec TargetFieldWriterParams { get; set; }
	}
}
