using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Conditions;
using PrivaLia.AppSpec.Rules.Outcomes;
using System.Collections.Generic;
using System;

namespace PrivaLia.AppUICommon.Controllers
{
	public class RulesEngineController : BaseController
	{
		protected virtual void ShowCheckOutResult( AppSpecErrorCode errorCode )
		{
			throw new NotImplementedException();
		}

		protected virtual void ShowCheckInResult( AppSpecErrorCode errorCode )
		{
			throw new NotImplementedException();
		}

		public virtual void ConsolidateDuplicateConditionsAndOutcomes()
		{
			throw new NotImplementedException();
		}

		public virtual void ConsolidateDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			throw new NotImplementedException();
		}

		public virtual void ConsolidateDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			throw new NotImplementedException();
		}

		public virtual void DeleteUnusedOutcomes()
		{
			throw new NotImplementedException();
		}

		public virtual void DeleteUnusedConditions()
		{
			throw new NotImplementedException();
		}

		public virtual bool FindDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			throw new NotImplementedException();
		}

		public virtual bool FindDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			throw new NotImplementedException();
		}

		public virtual void DeleteRule(RuleSpec ruleSpec)
		{
			throw new NotImplementedException();
		}

		public virtual void DeleteCondition(RuleConditionSpec conditionSpec)
		{
			throw new NotImplementedException();
		}

		public virtual void DeleteOutcome(RuleOutcomeSpec outcomeSpec)
		{
			throw new NotImplementedException();
		}

		public virtual bool AddExistingCondition(RuleSpec ruleSpec, RuleConditionSpec relativeCondition)
		{
			throw new NotImplementedException();
		}

		public virtual bool AddExistingCondition( RuleSpec ruleSpec, RuleConditionSpec newCondition, RuleConditionSpec relativeCondition)
		{
			throw new NotImplementedException();
		}

		public virtual bool AddExistingOutcome(RuleSpec ruleSpec)
		{
			throw new NotImplementedException();
		}

		public virtual bool AddCondition(RuleSpec ruleSpec, RuleConditionSpec conditionSpec)
		{
			throw new NotImplementedException();
		}

		public virtual bool AddOutcome(RuleSpec ruleSpec, RuleOutcomeSpec outcomeSpec)
		{
			throw new NotImplementedException();
		}

		protected virtual List<RuleConditionSpec> GetExistingConditions()
		{
			throw new NotImplementedException();
		}

		protected virtual List<RuleOutcomeSpec> GetExistingOutcomes(RuleSpec ruleSpec)
		{
			throw new NotImplementedException();
		}

		public virtual void DisplayErrorsUpdating()
		{
			throw new NotImplementedException();
		}

		public virtual void UpdateRuleSpecs()
		{
			throw new NotImplementedException();
		}

		public virtual void UndoChanges(AppObject ruleObject)
		{
			throw new NotImplementedException();
		}

		public virtual bool PromptToCheckInRules( )
		{
			throw new NotImplementedException();
		}

		public virtual void UndoAllChanges()
		{
			throw new NotImplementedException();
		}

		protected virtual RuleSpec CreateRule( RuleType ruleType )
		{
			throw new NotImplementedException();
		}

		protected virtual RuleConditionSpec CreateCondition( ConditionType conditionType, RuleSpec ruleSpec )
		{
			throw new NotImplementedException();
		}

		protected virtual bool PromptToCheckOutRule( AppObject appObject )
		{
			throw new NotImplementedException();
		}

		protected virtual List<RuleOutcomeSpec> CreateSetValueOutcomes()
		{
			throw new NotImplementedException();
		}

		protected virtual List<RuleOutcomeSpec> CreateAddRecordOutcomes()
		{
			throw new NotImplementedException();
		}

		protected virtual List<RuleConditionSpec> CreateFieldCompareConditions()
		{
			throw new NotImplementedException();
		}

		protected virtual RuleOutcomeSpec CreateOutcome( OutcomeType outcomeType, RuleSpec ruleSpec )
		{
			throw new NotImplementedException();
		}
	}
}
