using System;

namespace PrivaLia.AppSpec.DB.Identifiers
{
	public class DataSourceIdentifier
	{
	}
}
