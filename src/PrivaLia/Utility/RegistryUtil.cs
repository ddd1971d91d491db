using System;
using Microsoft.Win32;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Registry lookups.
	/// </summary>
	public static class RegistryUtil
	{
		/// <summary>
		/// The program registered to open files with the extension (".pdf"): the executable path
		/// of the extension's shell\open\command. Returns an empty string when none is registered.
		/// </summary>
		public static string GetApplicationPath(string extension)
		{
			if (string.IsNullOrEmpty(extension))
			{
				return string.Empty;
			}
			if (!extension.StartsWith(".", StringComparison.Ordinal))
			{
				extension = "." + extension;
			}
			try
			{
				string progId;
				using (RegistryKey extensionKey = Registry.ClassesRoot.OpenSubKey(extension))
				{
					progId = extensionKey == null ? null : extensionKey.GetValue(string.Empty) as string;
				}
				if (string.IsNullOrEmpty(progId))
				{
					return string.Empty;
				}
				string command;
				using (RegistryKey commandKey = Registry.ClassesRoot.OpenSubKey(progId + @"\shell\open\command"))
				{
					command = commandKey == null ? null : commandKey.GetValue(string.Empty) as string;
				}
				return GetExecutableFromCommand(command);
			}
			catch (Exception)
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// The executable part of a command line: the quoted first part, or the text up to ".exe".
		/// </summary>
		private static string GetExecutableFromCommand(string command)
		{
			if (string.IsNullOrEmpty(command))
			{
				return string.Empty;
			}
			command = Environment.ExpandEnvironmentVariables(command.Trim());
			if (command.StartsWith("\"", StringComparison.Ordinal))
			{
				int end = command.IndexOf('"', 1);
				return end < 0 ? command.Substring(1) : command.Substring(1, end - 1);
			}
			int exe = command.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
			if (exe >= 0)
			{
				return command.Substring(0, exe + 4);
			}
			int space = command.IndexOf(' ');
			return space < 0 ? command : command.Substring(0, space);
		}
	}
}
