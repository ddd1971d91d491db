using System;
using PrivaLia.DB.Core;

namespace PrivaLia.AppEngine.BusinessDomain
{
	/// <summary>
	/// An activity (a piece of work on a record) with its outcome and comments.
	/// </summary>
	[Serializable]
	public class Activity
	{
		private string comments = string.Empty;
		private string outcomeDescription = string.Empty;

		/// <summary>
		/// The comments written on the activity so far.
		/// </summary>
		public string Comments
		{
			get { return comments; }
			set { comments = value; }
		}

		/// <summary>
		/// The description of the activity's current outcome.
		/// </summary>
		public string OutcomeDescription
		{
			get { return outcomeDescription; }
			set { outcomeDescription = value; }
		}

		/// <summary>
		/// The kind of activity (e.g. Call); its outcomes are those of the outcome lookup table's rows of that ActivityType.
		/// </summary>
		public string ActivityType { get; set; }

		/// <summary>
		/// The row filter that keeps the outcomes allowed for this activity in the context's outcome
		/// lookup table: those of its ActivityType (every one when it has none).
		/// </summary>
		public string InitializeOutcomeFilter(DataViewContext context)
		{
			return string.IsNullOrEmpty(ActivityType) ? string.Empty : string.Format("[ActivityType] = '{0}'", ActivityType.Replace("'", "''"));
		}
	}
}
