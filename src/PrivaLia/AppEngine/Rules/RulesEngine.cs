using System;
using System.Collections.Generic;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// Holds the rules with their conditions and outcomes and evaluates them when they are triggered.
	/// </summary>
	public class RulesEngine
	{
		private DateTime timeStamp = DateTime.MinValue;
		private List<RuleSpec> ruleSpecs = new List<RuleSpec>();
		private List<RuleConditionSpec> conditionSpecs = new List<RuleConditionSpec>();
		private List<RuleOutcomeSpec> outcomeSpecs = new List<RuleOutcomeSpec>();
		private ConfirmObjectCheckedOutHandler confirmObjectCheckedOut;

		/// <summary>
		/// Raised with a message for the status bar.
		/// </summary>
		public event StatusMessageEventHandler StatusMessageEvent;

		/// <summary>
		/// Raised when the evaluation stops at a breakpoint.
		/// </summary>
		public event EventHandler<RuleBreakpointEventArgs> BreakpointEvent;

		/// <summary>
		/// When the rules last changed on the server.
		/// </summary>
		public DateTime TimeStamp
		{
			get { return timeStamp; }
		}

		/// <summary>
		/// The rule conditions.
		/// </summary>
		public List<RuleConditionSpec> ConditionSpecs
		{
			get { return conditionSpecs; }
		}

		/// <summary>
		/// The rule outcomes.
		/// </summary>
		public List<RuleOutcomeSpec> OutcomeSpecs
		{
			get { return outcomeSpecs; }
		}

		/// <summary>
		/// Takes the rules from the loader (fetching them now when there is no loader) and keeps the
		/// handler asked before checked-in objects are changed.
		/// </summary>
		public void Initialize(RulesLoader rulesLoader, ConfirmObjectCheckedOutHandler confirmObjectCheckedOutHandler)
		{
			confirmObjectCheckedOut = confirmObjectCheckedOutHandler;

			RulesLoader loader = rulesLoader ?? new RulesLoader();
			Initialize(loader.TimeStamp, loader.RuleSummaries, loader.ConditionSummaries, loader.OutcomeSummaries);
		}

		/// <summary>
		/// Replaces the rules, conditions and outcomes.
		/// </summary>
		public void Initialize(DateTime rulesTimeStamp, List<RuleSpec> rules, List<RuleConditionSpec> conditions, List<RuleOutcomeSpec> outcomes)
		{
			timeStamp = rulesTimeStamp;
			ruleSpecs = rules ?? new List<RuleSpec>();
			conditionSpecs = conditions ?? new List<RuleConditionSpec>();
			outcomeSpecs = outcomes ?? new List<RuleOutcomeSpec>();
			OnStatusMessage(string.Format("{0} rules loaded.", ruleSpecs.Count));
		}

		/// <summary>
		/// Prepares a trigger for evaluation; true when some rule is triggered by it.
		/// </summary>
		public bool InitializeRuleTrigger(RuleTrigger ruleTrigger)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Evaluates the rules the trigger triggers.
		/// </summary>
		public void Invoke(RuleTrigger ruleTrigger)
		{
			throw new NotImplementedException();
		}

		private void OnStatusMessage(string message)
		{
			StatusMessageEventHandler handler = StatusMessageEvent;
			if (handler != null)
				handler(message);
		}
	}
}
