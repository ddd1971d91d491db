using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Conditions;
using PrivaLia.AppSpec.Rules.Outcomes;
using System.Collections.Generic;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	/// <summary>
	/// Controller of the rules administration: the rule summaries, the check-in and check-out
	/// preferences, and the rule, condition and outcome operations. Pickers, prompts and messages are
	/// the program's: it implements the abstract members.
	/// </summary>
	public abstract class RulesEngineController : BaseController
	{
		/// <summary>
		/// Creates the controller; committing checked-out rules asks first.
		/// </summary>
		protected RulesEngineController()
		{
			PromptToCheckInRulesWhenCommiting = true;
		}

		#region State

		/// <summary>
		/// The rules, as loaded.
		/// </summary>
		public List<RuleSpec> RuleSummaries { get; set; }

		/// <summary>
		/// The conditions, as loaded.
		/// </summary>
		public List<RuleConditionSpec> ConditionSummaries { get; set; }

		/// <summary>
		/// The outcomes, as loaded.
		/// </summary>
		public List<RuleOutcomeSpec> OutcomeSummaries { get; set; }

		/// <summary>
		/// Whether committing checked-out rules asks whether to check them in.
		/// </summary>
		public bool PromptToCheckInRulesWhenCommiting { get; set; }

		/// <summary>
		/// The remembered answer: check checked-out rules in when committing.
		/// </summary>
		public bool AutoCheckInRulesWhenCommiting { get; set; }

		/// <summary>
		/// Whether a rule object is checked out without asking when it is modified.
		/// </summary>
		public bool AutoCheckOutRulesWhenModifying { get; set; }

		#endregion

		#region Rules

		/// <summary>
		/// Asked by the rules engine before it changes an object that must be checked out first; true
		/// lets the change go on.
		/// </summary>
		protected bool OnConfirmObjectCheckedOut(AppObject appObject)
		{
			if (!CVEngine.Instance.CheckOutRules)
			{
				return true;
			}
			if (!PromptToCheckOutRule(appObject))
			{
				return false;
			}
			// The object is checked out on the server, and the result shown with ShowCheckOutResult
			// (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Replaces duplicate conditions and outcomes by one of each.
		/// </summary>
		public virtual void ConsolidateDuplicateConditionsAndOutcomes()
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Replaces the duplicates of the outcome by it.
		/// </summary>
		public virtual void ConsolidateDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Replaces the duplicates of the condition by it.
		/// </summary>
		public virtual void ConsolidateDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Deletes the outcomes no rule uses.
		/// </summary>
		public virtual void DeleteUnusedOutcomes()
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Deletes the conditions no rule uses.
		/// </summary>
		public virtual void DeleteUnusedConditions()
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Whether the outcome has duplicates.
		/// </summary>
		public virtual bool FindDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Whether the condition has duplicates.
		/// </summary>
		public virtual bool FindDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Deletes the rule.
		/// </summary>
		public virtual void DeleteRule(RuleSpec ruleSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Deletes the condition.
		/// </summary>
		public virtual void DeleteCondition(RuleConditionSpec conditionSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Deletes the outcome.
		/// </summary>
		public virtual void DeleteOutcome(RuleOutcomeSpec outcomeSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Adds an existing condition to the rule; false when it could not.
		/// </summary>
		public virtual bool AddExistingCondition(RuleSpec ruleSpec, RuleConditionSpec relativeCondition)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Adds an existing condition to the rule; false when it could not.
		/// </summary>
		public virtual bool AddExistingCondition( RuleSpec ruleSpec, RuleConditionSpec newCondition, RuleConditionSpec relativeCondition)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Adds an existing outcome to the rule; false when it could not.
		/// </summary>
		public virtual bool AddExistingOutcome(RuleSpec ruleSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Adds the new condition to the rule; false when it could not.
		/// </summary>
		public virtual bool AddCondition(RuleSpec ruleSpec, RuleConditionSpec conditionSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Adds the new outcome to the rule; false when it could not.
		/// </summary>
		public virtual bool AddOutcome(RuleSpec ruleSpec, RuleOutcomeSpec outcomeSpec)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Sends the changed rules, conditions and outcomes to the server.
		/// </summary>
		public virtual void UpdateRuleSpecs()
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Discards the changes of the rule object.
		/// </summary>
		public virtual void UndoChanges(AppObject ruleObject)
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		/// <summary>
		/// Discards every change of the rules.
		/// </summary>
		public virtual void UndoAllChanges()
		{
			// Rules are changed and kept by the rules engine and the server (later pass).
			throw new NotImplementedException();
		}

		#endregion

		#region The program's

		/// <summary>
		/// Tells the user how a check-out went.
		/// </summary>
		protected abstract void ShowCheckOutResult( AppSpecErrorCode errorCode );

		/// <summary>
		/// Tells the user how a check-in went.
		/// </summary>
		protected abstract void ShowCheckInResult( AppSpecErrorCode errorCode );

		/// <summary>
		/// Lets the user pick existing conditions; null on cancel.
		/// </summary>
		protected abstract List<RuleConditionSpec> GetExistingConditions();

		/// <summary>
		/// Lets the user pick existing outcomes for the rule; null on cancel.
		/// </summary>
		protected abstract List<RuleOutcomeSpec> GetExistingOutcomes(RuleSpec ruleSpec);

		/// <summary>
		/// Tells the user that updating the rules failed.
		/// </summary>
		public abstract void DisplayErrorsUpdating();

		/// <summary>
		/// Asks (unless remembered) whether to check the committed rules in.
		/// </summary>
		public abstract bool PromptToCheckInRules( );

		/// <summary>
		/// Lets the user make a rule of the type; null on cancel.
		/// </summary>
		protected abstract RuleSpec CreateRule( RuleType ruleType );

		/// <summary>
		/// Lets the user make a condition of the type; null on cancel.
		/// </summary>
		protected abstract RuleConditionSpec CreateCondition( ConditionType conditionType, RuleSpec ruleSpec );

		/// <summary>
		/// Asks (unless remembered) whether to check the object out.
		/// </summary>
		protected abstract bool PromptToCheckOutRule( AppObject appObject );

		/// <summary>
		/// Lets the user make several set-value outcomes; null when none.
		/// </summary>
		protected abstract List<RuleOutcomeSpec> CreateSetValueOutcomes();

		/// <summary>
		/// Lets the user make several add-record outcomes; null when none.
		/// </summary>
		protected abstract List<RuleOutcomeSpec> CreateAddRecordOutcomes();

		/// <summary>
		/// Lets the user make several field-compare conditions; null when none.
		/// </summary>
		protected abstract List<RuleConditionSpec> CreateFieldCompareConditions();

		/// <summary>
		/// Lets the user make an outcome of the type; null on cancel.
		/// </summary>
		protected abstract RuleOutcomeSpec CreateOutcome( OutcomeType outcomeType, RuleSpec ruleSpec );

		#endregion
	}
}
