using System;

namespace PrivaLia.AppSpec.DB.Identifiers
{
	public class ListLiteralValueIdentifier : DataSourceIdentifier
	{
	}
}
