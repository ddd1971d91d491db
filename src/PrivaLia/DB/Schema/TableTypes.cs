using System;

namespace PrivaLia.DB.Schema
{
	public enum TableTypes
	{
	}
}
