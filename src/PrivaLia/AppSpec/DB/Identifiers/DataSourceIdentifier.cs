using System;

namespace PrivaLia.AppSpec.DB.Identifiers
{
	/// <summary>
	/// Where a rule takes a value from.
	/// </summary>
	[Serializable]
	public class DataSourceIdentifier
	{
	}
}
