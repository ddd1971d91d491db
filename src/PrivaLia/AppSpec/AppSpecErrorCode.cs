using System;

namespace PrivaLia.AppSpec
{
	public enum AppSpecErrorCode
	{
	}
}
