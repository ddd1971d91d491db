using System;

namespace PrivaLia.Application.Expressions.ExpressionManager
{
	/// <summary>
	/// The groups the application's expressions are kept in.
	/// </summary>
	public enum ExpressionCategory
	{
		/// <summary>Expressions used by rules (conditions and outcomes).</summary>
		Rules,
		/// <summary>Expressions used by document management (file names, report fields).</summary>
		DocumentManagement
	}
}
