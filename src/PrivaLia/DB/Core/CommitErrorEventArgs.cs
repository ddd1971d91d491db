using System;

namespace PrivaLia.DB.Core
{
	/// <summary>
	/// A commit the server refused in part, with its errors.
	/// </summary>
	public class CommitErrorEventArgs : System.EventArgs
	{
		private readonly CommitErrorMap errorMap;

		/// <summary>Wraps the errors.</summary>
		public CommitErrorEventArgs(CommitErrorMap errorMap)
		{
			this.errorMap = errorMap;
		}

		/// <summary>The errors by table and record.</summary>
		public CommitErrorMap ErrorMap
		{
			get { return errorMap; }
		}
	}
}
