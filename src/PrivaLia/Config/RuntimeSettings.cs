using System;

namespace PrivaLia.Config
{
	public static class RuntimeSettings
	{
	}
}
