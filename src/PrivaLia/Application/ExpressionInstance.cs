using System;

namespace PrivaLia.Application
{
	public class ExpressionInstance
	{
	}
}
