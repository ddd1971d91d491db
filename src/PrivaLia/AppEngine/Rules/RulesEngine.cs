using System;
using System.Collections.Generic;
using System.Globalization;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.DB;
using PrivaLia.AppSpec.DB.Identifiers;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.AppSpec.Rules.Conditions;
using PrivaLia.AppSpec.Rules.Outcomes;
using PrivaLia.DB.Core;
using PrivaLia.Utility.Tracing;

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
		/// The rules.
		/// </summary>
		public List<RuleSpec> RuleSpecs
		{
			get { return ruleSpecs; }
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
		/// Prepares a trigger for evaluation; true when some rule is triggered by it: a rule of the trigger's
		/// type on its table (and field, for field rules) or on the sheet of its data. Diagnostic tracing shows
		/// the trigger as an event.
		/// </summary>
		public bool InitializeRuleTrigger(RuleTrigger ruleTrigger)
		{
			ruleTrigger.Rules.Clear();
			string sheetName = ruleTrigger.Context == null ? null : ruleTrigger.Context.SheetName;
			foreach (RuleSpec rule in ruleSpecs)
			{
				FieldEvalRuleSpec fieldRule = rule as FieldEvalRuleSpec;
				IRuleUsesTableName tableRule = rule as IRuleUsesTableName;
				NamedControlRuleSpec controlRule = rule as NamedControlRuleSpec;
				bool matches = fieldRule != null && fieldRule.FieldName != null
					? Same(fieldRule.FieldName.TableName, ruleTrigger.TableName) && (ruleTrigger.FieldName == null || Same(fieldRule.FieldName.FieldName, ruleTrigger.FieldName))
					: tableRule != null ? Same(tableRule.TableName, ruleTrigger.TableName)
					: controlRule != null && Same(controlRule.SheetName, sheetName);
				if (rule.RuleType == ruleTrigger.RuleType && matches)
					ruleTrigger.Rules.Add(rule);
			}
			CVTracer.Trace(this, new TraceEventArgs(TraceObject.Event, TraceEventLocation.Entry,
				string.Format("{0} {1}.{2}", ruleTrigger.RuleType, ruleTrigger.TableName, ruleTrigger.FieldName),
				string.Format("({0} rules)", ruleTrigger.Rules.Count), 0, 0, ruleTrigger.Context));
			return ruleTrigger.Rules.Count > 0;
		}

		/// <summary>
		/// Evaluates the rules the trigger triggers on its data: a rule whose conditions all hold applies its
		/// outcomes; a rule with a breakpoint first stops in the debugger (BreakpointEvent).
		/// </summary>
		public void Invoke(RuleTrigger ruleTrigger)
		{
			DataViewContext context = ruleTrigger.Context;
			foreach (RuleSpec rule in ruleTrigger.Rules)
			{
				if (rule.Breakpoint && BreakpointEvent != null)
					BreakpointEvent(this, new RuleBreakpointEventArgs(rule, null, BreakpointMoment.BeforeRuleIsEvaluated, context,
						string.Format("Rule {0} ({1})\r\n{2}", rule, rule.RuleType, context.TraceOutput(PrivaLia.Utility.Tracing.TraceDetailLevel.Logged))));
				if (!rule.ConditionNames.TrueForAll(name => Holds(Find(conditionSpecs, name), context)))
					continue;
				foreach (string name in rule.OutcomeNames)
					Apply(Find(outcomeSpecs, name), context);
				OnStatusMessage(string.Format("Rule {0} applied.", rule));
			}
		}

		/// <summary>
		/// Asks (through the handler given to Initialize) whether a checked-in object may be changed.
		/// </summary>
		internal bool ConfirmObjectCheckedOut(AppObject appObject)
		{
			return confirmObjectCheckedOut == null || confirmObjectCheckedOut(appObject);
		}

		private static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		private static T Find<T>(List<T> items, string name) where T : AppObject
		{
			T item = items.Find(i => Same(i.AppObjectName, name));
			if (item == null)
				throw new InvalidOperationException(string.Format("The rules have no condition or outcome named {0}.", name));
			return item;
		}

		private bool Holds(RuleConditionSpec condition, DataViewContext context)
		{
			RuleConditionFieldCompare compare = condition as RuleConditionFieldCompare;
			if (compare != null)
				return Compare(context, compare.SourceField, compare.Operation, compare.CompareToValue);
			RuleConditionMultiFieldCompare multi = condition as RuleConditionMultiFieldCompare;
			if (multi != null)
				return multi.FieldCriteria.TrueForAll(c => Compare(context, c.Field, c.Operation, c.CompareToValue));
			OnStatusMessage(string.Format("Condition {0} is not evaluated on the desktop.", condition));
			return false;
		}

		/// <summary>
		/// Compares the field's value with the value given (a list: whether it is in it) by the operation.
		/// </summary>
		private static bool Compare(DataViewContext context, TableFieldSpec field, int operation, DataSourceIdentifier compareTo)
		{
			object value = context.DBGet(field.TableName, field.FieldName);
			ListLiteralValueIdentifier list = compareTo as ListLiteralValueIdentifier;
			if (list != null)
				return list.Values.Exists(v => CompareValues(value, v) == 0) != (operation == 6);
			LiteralValueIdentifier literal = compareTo as LiteralValueIdentifier;
			int c = CompareValues(value, literal == null ? null : literal.Value);
			switch (operation)
			{
				case 1: return c < 0;
				case 2: return c <= 0;
				case 4: return c >= 0;
				case 5: return c > 0;
				case 6: return c != 0;
				default: return c == 0;
			}
		}

		private static int CompareValues(object value, string text)
		{
			decimal number;
			DateTime date;
			if (value == null || string.IsNullOrEmpty(text))
				return (value == null ? 0 : 1) - (string.IsNullOrEmpty(text) ? 0 : 1);
			if (value is DateTime && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return ((DateTime)value).CompareTo(date);
			if (!(value is string) && !(value is DateTime) && decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
				return Convert.ToDecimal(value, CultureInfo.InvariantCulture).CompareTo(number);
			return string.Compare(Convert.ToString(value, CultureInfo.InvariantCulture), text, StringComparison.OrdinalIgnoreCase);
		}

		private void Apply(RuleOutcomeSpec outcome, DataViewContext context)
		{
			if (outcome is SetValueOutcomeSpec)
				SetField(context, ((SetValueOutcomeSpec)outcome).TargetField, Literal(((SetValueOutcomeSpec)outcome).SourceDataIdentifier), 0);
			else if (outcome is AddToValueOutcomeSpec)
				SetField(context, ((AddToValueOutcomeSpec)outcome).TargetField, Literal(((AddToValueOutcomeSpec)outcome).SourceDataIdentifier), 1);
			else if (outcome is IncrementNumberOutcomeSpec)
				SetField(context, ((IncrementNumberOutcomeSpec)outcome).TargetField, Literal(((IncrementNumberOutcomeSpec)outcome).SourceDataIdentifier) ?? "1", 1);
			else if (outcome is DecrementNumberOutcomeSpec)
				SetField(context, ((DecrementNumberOutcomeSpec)outcome).TargetField, Literal(((DecrementNumberOutcomeSpec)outcome).SourceDataIdentifier) ?? "1", -1);
			else if (outcome is MessageBoxOutcome)
				System.Windows.Forms.MessageBox.Show(((MessageBoxOutcome)outcome).Message ?? outcome.OutcomeName, "Rules");
			else
				OnStatusMessage(string.Format("Outcome {0} is not applied on the desktop.", outcome));
		}

		private static string Literal(DataSourceIdentifier identifier)
		{
			LiteralValueIdentifier literal = identifier as LiteralValueIdentifier;
			return literal == null || string.IsNullOrEmpty(literal.Value) ? null : literal.Value;
		}

		/// <summary>
		/// Sets the field to the text (sign 0), or adds sign times the number in the text to its value.
		/// </summary>
		private static void SetField(DataViewContext context, TableFieldSpec field, string text, int sign)
		{
			Type type = context.DataSet.Tables[field.TableName].Columns[field.FieldName].DataType;
			object value = text == null ? null : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
			if (sign != 0)
				value = Convert.ChangeType(Convert.ToDecimal(context.DBGet(field.TableName, field.FieldName) ?? 0m) + sign * Convert.ToDecimal(value ?? 0m), type, CultureInfo.InvariantCulture);
			context.DBSet(field.TableName, field.FieldName, value);
		}

		private void OnStatusMessage(string message)
		{
			StatusMessageEventHandler handler = StatusMessageEvent;
			if (handler != null)
				handler(message);
		}
	}
}
