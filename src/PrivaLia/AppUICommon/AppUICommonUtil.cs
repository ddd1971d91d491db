using System;

namespace PrivaLia.AppUICommon
{
	public static class AppUICommonUtil
	{
	}
}
