using System;
using PrivaLia.AppSpec.Rules.Base;
using System.Collections.Generic;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	/// <summary>
	/// Several fields compared with values; true when all match.
	/// </summary>
	[Serializable]
	public class RuleConditionMultiFieldCompare : RuleConditionSpec
	{
		private readonly List<FieldValueCompare> fieldCriteria = new List<FieldValueCompare>();

		/// <summary>The comparisons.</summary>
		public List<FieldValueCompare> FieldCriteria
		{
			get { return fieldCriteria; }
		}
	}
}
