using System;
using System.Collections.Generic;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// Naming helpers for new rule conditions and outcomes.
	/// </summary>
	public static class RuleUtil
	{
		/// <summary>
		/// baseName when no condition has that object name, otherwise baseName followed by the
		/// smallest number that makes it unique (names compared without regard to case).
		/// </summary>
		public static string IncrementRuleName(IEnumerable<RuleConditionSpec> conditionSpecs, string baseName)
		{
			List<string> names = new List<string>();
			if (conditionSpecs != null)
			{
				foreach (RuleConditionSpec spec in conditionSpecs)
				{
					if (spec != null)
						names.Add(spec.AppObjectName);
				}
			}
			return MakeUnique(names, baseName);
		}

		/// <summary>
		/// baseName when no outcome has that object name, otherwise baseName followed by the smallest
		/// number that makes it unique (names compared without regard to case).
		/// </summary>
		public static string IncrementRuleName(IEnumerable<RuleOutcomeSpec> outcomeSpecs, string baseName)
		{
			List<string> names = new List<string>();
			if (outcomeSpecs != null)
			{
				foreach (RuleOutcomeSpec spec in outcomeSpecs)
				{
					if (spec != null)
						names.Add(spec.AppObjectName);
				}
			}
			return MakeUnique(names, baseName);
		}

		/// <summary>
		/// Names a new outcome: its object name and outcome name become baseName made unique among the
		/// engine's outcomes.
		/// </summary>
		public static void InitializeOutcomeName(RuleOutcomeSpec outcome, string baseName)
		{
			RulesEngine engine = CVEngine.Instance != null ? CVEngine.Instance.RulesEngine : null;
			string name = IncrementRuleName(engine != null ? engine.OutcomeSpecs : null, baseName);
			outcome.AppObjectName = name;
			outcome.OutcomeName = name;
		}

		private static string MakeUnique(List<string> names, string baseName)
		{
			if (!ContainsName(names, baseName))
				return baseName;

			int number = 1;
			while (ContainsName(names, baseName + number))
				number++;
			return baseName + number;
		}

		private static bool ContainsName(List<string> names, string name)
		{
			foreach (string existing in names)
			{
				if (string.Equals(existing, name, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
	}
}
