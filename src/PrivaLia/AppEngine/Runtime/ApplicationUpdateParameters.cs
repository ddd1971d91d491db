using System;
using System.Collections.Generic;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppSpec.Rules.Base;
using PrivaLia.DB.Core;
using PrivaLia.DB.Schema.DB;

namespace PrivaLia.AppEngine.Runtime
{
	/// <summary>
	/// One update check: the client fills in the dates of what it has; the server
	/// (IAppServerClientAPI.CheckForApplicationUpdates) fills in every component that is newer
	/// (leaving the others null) together with its date. Passed by reference across the wire.
	/// </summary>
	[Serializable]
	public class ApplicationUpdateParameters
	{
		/// <summary>Only the assemblies are checked; the settings components stay null.</summary>
		public bool assembliesOnly;

		/// <summary>Last-modified time (UTC) of the client's PrivaLia.Application.dll.</summary>
		public DateTime applicationDllModified = DateTime.MinValue;

		/// <summary>Last-modified time (UTC) of the client's PrivaLia.Expressions.dll.</summary>
		public DateTime expressionDllModified = DateTime.MinValue;

		/// <summary>Time stamp of the client's schema.</summary>
		public DateTime schemaDate = DateTime.MinValue;

		/// <summary>Time stamp of the client's user record.</summary>
		public DateTime userDate = DateTime.MinValue;

		/// <summary>Time stamp of the client's rules.</summary>
		public DateTime rulesDate = DateTime.MinValue;

		/// <summary>Time stamp of the client's searches.</summary>
		public DateTime searchesDate = DateTime.MinValue;

		/// <summary>Time stamp of the client's application settings.</summary>
		public DateTime applicationSettingsDate = DateTime.MinValue;

		/// <summary>The newer schema, or null.</summary>
		public DBSchema schema;

		/// <summary>The newer searches, or null.</summary>
		public DBNavItemCollection searches;

		/// <summary>The newer user record, or null.</summary>
		public EffectiveUser user;

		/// <summary>The newer rules, or null (conditions and outcomes come with them).</summary>
		public List<RuleSpec> rules;

		/// <summary>The rule conditions that come with newer rules.</summary>
		public List<RuleConditionSpec> conditions;

		/// <summary>The rule outcomes that come with newer rules.</summary>
		public List<RuleOutcomeSpec> outcomes;

		/// <summary>The newer application settings, or null.</summary>
		public ApplicationSettings applicationSettings;
	}
}
