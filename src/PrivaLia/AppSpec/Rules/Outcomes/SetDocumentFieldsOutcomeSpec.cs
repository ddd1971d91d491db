using System;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppSpec.Rules.Outcomes
{
	/// <summary>
	/// Sets the fields of a document template.
	/// </summary>
	[Serializable]
	public class SetDocumentFieldsOutcomeSpec : RuleOutcomeSpec
	{
		/// <summary>The template (or documents table).</summary>
		public string TemplateName { get; set; }
	}
}
