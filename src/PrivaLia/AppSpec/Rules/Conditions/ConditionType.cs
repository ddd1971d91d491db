using System;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// Kinds of rule conditions.
	/// </summary>
	public enum ConditionType
	{
		/// <summary>A field compared with a value.</summary>
		FieldCompare,
		/// <summary>Several fields compared with values.</summary>
		MultiFieldCompare,
		/// <summary>An expression's result.</summary>
		Expression,
		/// <summary>An expression that also sets the context.</summary>
		EstablishContext,
		/// <summary>The platform the rule runs on.</summary>
		Platform,
		/// <summary>The user's organisational role.</summary>
		OrgRole,
		/// <summary>The user's resource group.</summary>
		ResourceGroup
	}
}
