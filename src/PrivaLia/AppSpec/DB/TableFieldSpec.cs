using System;

namespace PrivaLia.AppSpec.DB
{
	public class TableFieldSpec
	{
	}
}
