using System;

namespace PrivaLia.AppSpec.DB.Identifiers
{
	public class LiteralValueIdentifier : DataSourceIdentifier
	{
	}
}
