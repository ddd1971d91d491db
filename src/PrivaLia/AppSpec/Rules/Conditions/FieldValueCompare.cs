using System;

namespace PrivaLia.AppSpec.Rules.Conditions
{
	public class FieldValueCompare
	{
	}
}
