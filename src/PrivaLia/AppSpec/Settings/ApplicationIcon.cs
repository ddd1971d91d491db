using System;

namespace PrivaLia.AppSpec.Settings
{
	public enum ApplicationIcon
	{
	}
}
