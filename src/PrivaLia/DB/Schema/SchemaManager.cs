using System;

namespace PrivaLia.DB.Schema
{
	public static class SchemaManager
	{
	}
}
