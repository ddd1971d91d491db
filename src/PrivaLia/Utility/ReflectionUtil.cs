using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Reflection helpers.
	/// </summary>
	public static class ReflectionUtil
	{
		/// <summary>
		/// The version of the assembly whose code calls this method.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Version GetCallerAssemblyVersion()
		{
			return Assembly.GetCallingAssembly().GetName().Version;
		}
	}
}
