using System;

namespace PrivaLia.Utility
{
	public enum CatalogGroupType
	{
	}
}
