using System;

namespace PrivaLia.AppSpec.Rules.Base
{
	public interface IRuleUsesTableName
	{
	}
}
