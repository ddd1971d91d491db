using System;

namespace PrivaLia.Application.Expressions.ExpressionManager
{
	public enum ExpressionCategory
	{
	}
}
