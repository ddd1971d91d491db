using System;
using System.Globalization;
using PrivaLia.Application.Expressions.ExpressionManager;

namespace PrivaLia.Application
{
	/// <summary>
	/// An evaluated expression and its result.
	/// </summary>
	public class ExpressionInstance
	{
		/// <summary>An evaluation of the named expression of the category.</summary>
		public ExpressionInstance(string expressionName, ExpressionCategory category)
		{
			ExpressionName = expressionName;
			Category = category;
		}

		/// <summary>The expression.</summary>
		public string ExpressionName { get; private set; }

		/// <summary>The expression's category.</summary>
		public ExpressionCategory Category { get; private set; }

		/// <summary>The result; null until evaluated or when the expression gives none.</summary>
		public object Result { get; set; }

		/// <summary>The result as text (current culture); empty when there is none.</summary>
		public string ResultAsString
		{
			get { return Convert.ToString(Result, CultureInfo.CurrentCulture); }
		}
	}
}
