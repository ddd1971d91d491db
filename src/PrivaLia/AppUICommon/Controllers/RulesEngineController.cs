using PrivaLia.AppEngine.Rules;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Conditions;
using PrivaLia.AppSpec.Rules.Outcomes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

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

		private readonly List<AppObject> changedObjects = new List<AppObject>();
		private readonly List<AppObject> deletedObjects = new List<AppObject>();
		private readonly List<string> checkedOutObjects = new List<string>();

		private static RulesEngine Engine
		{
			get { return CVEngine.Instance.RulesEngine; }
		}

		/// <summary>
		/// Asked by the rules engine before it changes an object that must be checked out first; true
		/// lets the change go on (new objects and those checked out already need no check-out).
		/// </summary>
		protected bool OnConfirmObjectCheckedOut(AppObject appObject)
		{
			string key = appObject.AppSpecification.Category + "/" + appObject.AppObjectName;
			if (!CVEngine.Instance.CheckOutRules || appObject.AppSpecification.RecordId == 0 || checkedOutObjects.Contains(key))
			{
				return true;
			}
			if (!PromptToCheckOutRule(appObject))
			{
				return false;
			}
			AppSpecErrorCode errorCode = CVEngine.Instance.GetAppObjectProvider().CheckOut(appObject.AppSpecification.Category, appObject.AppObjectName);
			ShowCheckOutResult(errorCode);
			if (errorCode == AppSpecErrorCode.NoError)
			{
				checkedOutObjects.Add(key);
			}
			return errorCode == AppSpecErrorCode.NoError;
		}

		/// <summary>
		/// Makes a rule of the type through the program's pickers and adds it, named after its type; null on cancel.
		/// </summary>
		public RuleSpec NewRule(RuleType ruleType)
		{
			RuleSpec rule = CreateRule(ruleType);
			if (rule != null)
			{
				string name = ruleType + "Rule";
				for (int i = 1; Engine.RuleSpecs.Exists(r => Same(r.AppObjectName, name)); i++)
				{
					name = ruleType + "Rule" + i;
				}
				rule.AppObjectName = name;
				Engine.RuleSpecs.Add(rule);
				Change(rule);
			}
			return rule;
		}

		/// <summary>
		/// Makes conditions through the program's pickers (several field comparisons, or one of the type) and
		/// adds them to the rule; false on cancel or when one could not be added.
		/// </summary>
		public bool NewConditions(RuleSpec ruleSpec, ConditionType conditionType, bool several)
		{
			List<RuleConditionSpec> made = several ? CreateFieldCompareConditions() : new List<RuleConditionSpec> { CreateCondition(conditionType, ruleSpec) };
			return made != null && !made.Contains(null) && made.TrueForAll(c => AddCondition(ruleSpec, c));
		}

		/// <summary>
		/// Makes outcomes through the program's pickers (several set-value or add-record outcomes, or one of
		/// the type) and adds them to the rule; false on cancel or when one could not be added.
		/// </summary>
		public bool NewOutcomes(RuleSpec ruleSpec, OutcomeType outcomeType, bool several)
		{
			List<RuleOutcomeSpec> made = !several ? new List<RuleOutcomeSpec> { CreateOutcome(outcomeType, ruleSpec) }
				: outcomeType == OutcomeType.AddRecord ? CreateAddRecordOutcomes() : CreateSetValueOutcomes();
			return made != null && !made.Contains(null) && made.TrueForAll(o => AddOutcome(ruleSpec, o));
		}

		/// <summary>
		/// Replaces duplicate conditions and outcomes by one of each.
		/// </summary>
		public virtual void ConsolidateDuplicateConditionsAndOutcomes()
		{
			foreach (RuleConditionSpec condition in Engine.ConditionSpecs.ToArray())
			{
				Consolidate(condition, Engine.ConditionSpecs, r => r.ConditionNames);
			}
			foreach (RuleOutcomeSpec outcome in Engine.OutcomeSpecs.ToArray())
			{
				Consolidate(outcome, Engine.OutcomeSpecs, r => r.OutcomeNames);
			}
		}

		/// <summary>
		/// Replaces the duplicates of the outcome by it.
		/// </summary>
		public virtual void ConsolidateDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			Consolidate(outcomeSpec, Engine.OutcomeSpecs, r => r.OutcomeNames);
		}

		/// <summary>
		/// Replaces the duplicates of the condition by it.
		/// </summary>
		public virtual void ConsolidateDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			Consolidate(conditionSpec, Engine.ConditionSpecs, r => r.ConditionNames);
		}

		/// <summary>
		/// Deletes the outcomes no rule uses.
		/// </summary>
		public virtual void DeleteUnusedOutcomes()
		{
			foreach (RuleOutcomeSpec outcome in Engine.OutcomeSpecs.ToArray())
			{
				if (!Engine.RuleSpecs.Exists(r => r.OutcomeNames.Exists(n => Same(n, outcome.AppObjectName))))
				{
					Remove(outcome, Engine.OutcomeSpecs, r => r.OutcomeNames);
				}
			}
		}

		/// <summary>
		/// Deletes the conditions no rule uses.
		/// </summary>
		public virtual void DeleteUnusedConditions()
		{
			foreach (RuleConditionSpec condition in Engine.ConditionSpecs.ToArray())
			{
				if (!Engine.RuleSpecs.Exists(r => r.ConditionNames.Exists(n => Same(n, condition.AppObjectName))))
				{
					Remove(condition, Engine.ConditionSpecs, r => r.ConditionNames);
				}
			}
		}

		/// <summary>
		/// Whether the outcome (any outcome, when null) has duplicates: outcomes that differ only by name.
		/// </summary>
		public virtual bool FindDuplicateOutcomes(RuleOutcomeSpec outcomeSpec)
		{
			return Engine.OutcomeSpecs.Exists(o => (outcomeSpec == null || o == outcomeSpec) && Duplicates(o, Engine.OutcomeSpecs).Count > 0);
		}

		/// <summary>
		/// Whether the condition (any condition, when null) has duplicates: conditions that differ only by name.
		/// </summary>
		public virtual bool FindDuplicateConditions(RuleConditionSpec conditionSpec)
		{
			return Engine.ConditionSpecs.Exists(c => (conditionSpec == null || c == conditionSpec) && Duplicates(c, Engine.ConditionSpecs).Count > 0);
		}

		/// <summary>
		/// Deletes the rule.
		/// </summary>
		public virtual void DeleteRule(RuleSpec ruleSpec)
		{
			if (Change(ruleSpec))
			{
				Engine.RuleSpecs.Remove(ruleSpec);
				Deleted(ruleSpec);
			}
		}

		/// <summary>
		/// Deletes the condition, taking it out of the rules using it.
		/// </summary>
		public virtual void DeleteCondition(RuleConditionSpec conditionSpec)
		{
			Remove(conditionSpec, Engine.ConditionSpecs, r => r.ConditionNames);
		}

		/// <summary>
		/// Deletes the outcome, taking it out of the rules using it.
		/// </summary>
		public virtual void DeleteOutcome(RuleOutcomeSpec outcomeSpec)
		{
			Remove(outcomeSpec, Engine.OutcomeSpecs, r => r.OutcomeNames);
		}

		/// <summary>
		/// Adds the existing conditions the user picks to the rule, after relativeCondition (at the end when
		/// null); false when one could not be added (the rule has it already).
		/// </summary>
		public virtual bool AddExistingCondition(RuleSpec ruleSpec, RuleConditionSpec relativeCondition)
		{
			List<RuleConditionSpec> picked = GetExistingConditions();
			return picked == null || picked.TrueForAll(c => InsertCondition(ruleSpec, c, relativeCondition));
		}

		/// <summary>
		/// Adds an existing condition to the rule after relativeCondition (at the end when null); false when
		/// the rule has it already.
		/// </summary>
		public virtual bool AddExistingCondition( RuleSpec ruleSpec, RuleConditionSpec newCondition, RuleConditionSpec relativeCondition)
		{
			return InsertCondition(ruleSpec, newCondition, relativeCondition);
		}

		/// <summary>
		/// Adds the existing outcomes the user picks to the rule; false when one could not be added.
		/// </summary>
		public virtual bool AddExistingOutcome(RuleSpec ruleSpec)
		{
			List<RuleOutcomeSpec> picked = GetExistingOutcomes(ruleSpec);
			return picked == null || picked.TrueForAll(o => AddOutcome(ruleSpec, o));
		}

		/// <summary>
		/// Adds the new condition to the rule; false when it could not.
		/// </summary>
		public virtual bool AddCondition(RuleSpec ruleSpec, RuleConditionSpec conditionSpec)
		{
			return Attach(ruleSpec, ruleSpec.ConditionNames, conditionSpec, Engine.ConditionSpecs, ruleSpec.ConditionNames.Count);
		}

		/// <summary>
		/// Adds the new outcome to the rule; false when it could not.
		/// </summary>
		public virtual bool AddOutcome(RuleSpec ruleSpec, RuleOutcomeSpec outcomeSpec)
		{
			return Attach(ruleSpec, ruleSpec.OutcomeNames, outcomeSpec, Engine.OutcomeSpecs, ruleSpec.OutcomeNames.Count);
		}

		/// <summary>
		/// Sends the changed rules, conditions and outcomes to the server (and deletes the deleted ones there);
		/// then checks the checked-out ones in when the user agrees.
		/// </summary>
		public virtual void UpdateRuleSpecs()
		{
			AppObjectRepository repository = CVEngine.Instance.GetAppObjectProvider();
			try
			{
				foreach (AppObject item in deletedObjects.ToArray())
				{
					repository.Delete(item.AppSpecification.Category, item.AppObjectName, null);
					deletedObjects.Remove(item);
					checkedOutObjects.Remove(item.AppSpecification.Category + "/" + item.AppObjectName);
				}
				foreach (AppObject item in changedObjects.ToArray())
				{
					repository.Save(item, null);
					if (item.AppSpecification.RecordId == 0)
					{
						AppObject stored = item is RuleSpec ? (AppObject)repository.Find<RuleSpec>(item.AppObjectName)
							: item is RuleConditionSpec ? (AppObject)repository.Find<RuleConditionSpec>(item.AppObjectName) : repository.Find<RuleOutcomeSpec>(item.AppObjectName);
						item.AppSpecification.RecordId = stored.AppSpecification.RecordId;
					}
					changedObjects.Remove(item);
				}
			}
			catch (Exception e)
			{
				PrivaLia.AppUIWinForm.Instrumentation.AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(e, "Updating the rules failed.");
				DisplayErrorsUpdating();
				return;
			}
			if (checkedOutObjects.Count > 0 && PromptToCheckInRules())
			{
				foreach (string key in checkedOutObjects.ToArray())
				{
					string[] parts = key.Split(new[] { '/' }, 2);
					ShowCheckInResult(repository.CheckIn((AppSpecCategory)Enum.Parse(typeof(AppSpecCategory), parts[0]), parts[1], null));
					checkedOutObjects.Remove(key);
				}
			}
		}

		/// <summary>
		/// Discards the changes of the rule object: the server's copy comes back (a new object goes).
		/// </summary>
		public virtual void UndoChanges(AppObject ruleObject)
		{
			RulesLoader loader = new RulesLoader();
			Restore(ruleObject, Engine.RuleSpecs, loader.RuleSummaries);
			Restore(ruleObject, Engine.ConditionSpecs, loader.ConditionSummaries);
			Restore(ruleObject, Engine.OutcomeSpecs, loader.OutcomeSummaries);
			changedObjects.Remove(ruleObject);
			deletedObjects.Remove(ruleObject);
		}

		/// <summary>
		/// Discards every change of the rules: the server's rules come back.
		/// </summary>
		public virtual void UndoAllChanges()
		{
			RulesLoader loader = new RulesLoader();
			Engine.Initialize(loader.TimeStamp, loader.RuleSummaries, loader.ConditionSummaries, loader.OutcomeSummaries);
			RuleSummaries = loader.RuleSummaries;
			ConditionSummaries = loader.ConditionSummaries;
			OutcomeSummaries = loader.OutcomeSummaries;
			changedObjects.Clear();
			deletedObjects.Clear();
		}

		private static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Marks the objects changed once each may change (checked out when that is asked for).
		/// </summary>
		private bool Change(params AppObject[] objects)
		{
			if (!Array.TrueForAll(objects, o => Engine.ConfirmObjectCheckedOut(o)))
			{
				return false;
			}
			foreach (AppObject item in objects)
			{
				if (!changedObjects.Contains(item))
				{
					changedObjects.Add(item);
				}
			}
			return true;
		}

		private void Deleted(AppObject item)
		{
			changedObjects.Remove(item);
			if (item.AppSpecification.RecordId != 0)
			{
				deletedObjects.Add(item);
			}
		}

		private bool InsertCondition(RuleSpec ruleSpec, RuleConditionSpec condition, RuleConditionSpec relativeCondition)
		{
			int index = relativeCondition == null ? -1 : ruleSpec.ConditionNames.FindIndex(n => Same(n, relativeCondition.AppObjectName));
			return Attach(ruleSpec, ruleSpec.ConditionNames, condition, Engine.ConditionSpecs, index < 0 ? ruleSpec.ConditionNames.Count : index + 1);
		}

		/// <summary>
		/// Puts the item's name into the rule's names at index (and the item among the engine's); false when the
		/// rule names it already or may not change.
		/// </summary>
		private bool Attach<T>(RuleSpec rule, List<string> names, T item, List<T> items, int index) where T : AppObject
		{
			if (names.Exists(n => Same(n, item.AppObjectName)) || !Change(rule, item))
			{
				return false;
			}
			if (!items.Contains(item))
			{
				items.Add(item);
			}
			names.Insert(index, item.AppObjectName);
			return true;
		}

		/// <summary>
		/// Deletes the condition or outcome and takes its name out of the rules using it.
		/// </summary>
		private void Remove<T>(T item, List<T> items, Func<RuleSpec, List<string>> names) where T : AppObject
		{
			List<AppObject> affected = new List<AppObject> { item };
			affected.AddRange(Engine.RuleSpecs.FindAll(r => names(r).Exists(n => Same(n, item.AppObjectName))).ToArray());
			if (!Change(affected.ToArray()))
			{
				return;
			}
			foreach (RuleSpec rule in Engine.RuleSpecs)
			{
				names(rule).RemoveAll(n => Same(n, item.AppObjectName));
			}
			items.Remove(item);
			Deleted(item);
		}

		/// <summary>
		/// Points the rules using a duplicate of the item to the item, and deletes the duplicates.
		/// </summary>
		private void Consolidate<T>(T item, List<T> items, Func<RuleSpec, List<string>> names) where T : AppObject
		{
			if (!items.Contains(item))
			{
				return;
			}
			foreach (T duplicate in Duplicates(item, items))
			{
				foreach (RuleSpec rule in Engine.RuleSpecs)
				{
					List<string> ruleNames = names(rule);
					int index = ruleNames.FindIndex(n => Same(n, duplicate.AppObjectName));
					if (index >= 0 && !ruleNames.Exists(n => Same(n, item.AppObjectName)))
					{
						ruleNames.Insert(index, item.AppObjectName);
					}
				}
				Remove(duplicate, items, names);
			}
		}

		private static List<T> Duplicates<T>(T item, List<T> items) where T : AppObject
		{
			string content = Content(item);
			return items.FindAll(o => o != item && o.GetType() == item.GetType() && Content(o) == content);
		}

		/// <summary>
		/// The object's values as text, leaving out its names.
		/// </summary>
		private static string Content(object value)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value is Enum)
			{
				return Convert.ToString(value, CultureInfo.InvariantCulture) + ";";
			}
			StringBuilder text = new StringBuilder(value.GetType().Name).Append('{');
			if (value is IEnumerable)
			{
				foreach (object item in (IEnumerable)value)
				{
					text.Append(Content(item));
				}
			}
			for (Type type = value.GetType(); !(value is IEnumerable) && type != typeof(AppObject) && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.Name.Contains("ConditionName") && !field.Name.Contains("OutcomeName"))
					{
						text.Append(Content(field.GetValue(value)));
					}
				}
			}
			return text.Append('}').ToString();
		}

		private static void Restore<T>(AppObject ruleObject, List<T> current, List<T> stored) where T : AppObject
		{
			T item = ruleObject as T;
			if (item == null)
			{
				return;
			}
			int index = current.IndexOf(item);
			T original = stored.Find(s => item.AppSpecification.RecordId != 0 && s.AppSpecification.RecordId == item.AppSpecification.RecordId);
			if (index >= 0)
			{
				current.RemoveAt(index);
			}
			if (original != null)
			{
				current.Insert(index >= 0 ? index : current.Count, original);
			}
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
