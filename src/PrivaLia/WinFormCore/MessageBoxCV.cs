using System;

namespace PrivaLia.WinFormCore
{
	public static class MessageBoxCV
	{
	}
}
