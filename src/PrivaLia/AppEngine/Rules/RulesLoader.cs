using System;
using System.Collections.Generic;
using System.Threading;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec.Rules.Base;

namespace PrivaLia.AppEngine.Rules
{
	/// <summary>
	/// Fetches the rules, conditions and outcomes from the application server on a background
	/// thread; reading a result waits until the fetch has finished (and rethrows its failure).
	/// </summary>
	public class RulesLoader
	{
		private readonly ManualResetEvent loaded = new ManualResetEvent(false);
		private Thread loadThread;
		private Exception loadError;
		private DateTime timeStamp = DateTime.MinValue;
		private List<RuleSpec> ruleSummaries = new List<RuleSpec>();
		private List<RuleConditionSpec> conditionSummaries = new List<RuleConditionSpec>();
		private List<RuleOutcomeSpec> outcomeSummaries = new List<RuleOutcomeSpec>();

		/// <summary>
		/// Starts fetching the rules (once).
		/// </summary>
		public void StartLoad()
		{
			if (loadThread != null)
				return;

			CVEngine engine = CVEngine.Instance;
			loadThread = new Thread(() => Load(engine));
			loadThread.IsBackground = true;
			loadThread.Name = "RulesLoader";
			loadThread.Start();
		}

		/// <summary>
		/// The rules.
		/// </summary>
		public List<RuleSpec> RuleSummaries
		{
			get
			{
				WaitForLoad();
				return ruleSummaries;
			}
		}

		/// <summary>
		/// The rule conditions.
		/// </summary>
		public List<RuleConditionSpec> ConditionSummaries
		{
			get
			{
				WaitForLoad();
				return conditionSummaries;
			}
		}

		/// <summary>
		/// The rule outcomes.
		/// </summary>
		public List<RuleOutcomeSpec> OutcomeSummaries
		{
			get
			{
				WaitForLoad();
				return outcomeSummaries;
			}
		}

		/// <summary>
		/// When the rules last changed on the server.
		/// </summary>
		public DateTime TimeStamp
		{
			get
			{
				WaitForLoad();
				return timeStamp;
			}
		}

		/// <summary>
		/// Waits for the fetch (starting it when it was not started) and rethrows its failure.
		/// </summary>
		private void WaitForLoad()
		{
			StartLoad();
			loaded.WaitOne();
			if (loadError != null)
				throw new InvalidOperationException("The rules could not be loaded from the application server: " + loadError.Message, loadError);
		}

		private void Load(CVEngine engine)
		{
			try
			{
				DateTime rulesTimeStamp;
				List<RuleSpec> rules;
				List<RuleConditionSpec> conditions;
				List<RuleOutcomeSpec> outcomes;
				engine.GetRules(out rulesTimeStamp, out rules, out conditions, out outcomes);

				timeStamp = rulesTimeStamp;
				ruleSummaries = rules ?? new List<RuleSpec>();
				conditionSummaries = conditions ?? new List<RuleConditionSpec>();
				outcomeSummaries = outcomes ?? new List<RuleOutcomeSpec>();
			}
			catch (Exception e)
			{
				loadError = e;
			}
			finally
			{
				loaded.Set();
			}
		}
	}
}
