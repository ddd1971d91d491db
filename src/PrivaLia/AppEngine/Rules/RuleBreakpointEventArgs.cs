using System;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.DB.Core;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// Describes where the rules engine stopped at a breakpoint.
	/// </summary>
	public class RuleBreakpointEventArgs : System.EventArgs
	{
		private readonly RuleSpec ruleSpec;
		private readonly object childItem;
		private readonly BreakpointMoment breakpointMoment;
		private readonly DataViewContext ruleContext;
		private readonly string displayMessage;

		/// <summary>
		/// Creates the description of a breakpoint.
		/// </summary>
		public RuleBreakpointEventArgs(RuleSpec ruleSpec, object childItem, BreakpointMoment breakpointMoment, DataViewContext ruleContext, string displayMessage)
		{
			this.ruleSpec = ruleSpec;
			this.childItem = childItem;
			this.breakpointMoment = breakpointMoment;
			this.ruleContext = ruleContext;
			this.displayMessage = displayMessage;
		}

		/// <summary>
		/// The rule being evaluated.
		/// </summary>
		public RuleSpec RuleSpec
		{
			get { return ruleSpec; }
		}

		/// <summary>
		/// The condition or outcome of the rule being evaluated (null for the rule itself).
		/// </summary>
		public object ChildItem
		{
			get { return childItem; }
		}

		/// <summary>
		/// Whether the engine stopped before or after the evaluation.
		/// </summary>
		public BreakpointMoment BreakpointMoment
		{
			get { return breakpointMoment; }
		}

		/// <summary>
		/// The data the rule is evaluated on.
		/// </summary>
		public DataViewContext RuleContext
		{
			get { return ruleContext; }
		}

		/// <summary>
		/// The text describing the state at the breakpoint.
		/// </summary>
		public string DisplayMessage
		{
			get { return displayMessage; }
		}
	}
}
