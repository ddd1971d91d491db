using System;
using Microsoft.Win32;

namespace PrivaLia.Utility
{
	/// <summary>
	/// Printer information as Windows keeps it.
	/// </summary>
	public static class WMIUtil
	{
		private const string PrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers\";

		/// <summary>
		/// Reads the driver name and port of a locally installed printer (the data the
		/// Win32_Printer class reports, kept under the Print\Printers registry key). Returns false
		/// when the printer is unknown or the system keeps no such data (for example under Mono).
		/// </summary>
		public static bool GetPrinterSettings(string printerName, out string driverName, out string port)
		{
			driverName = null;
			port = null;
			if (string.IsNullOrEmpty(printerName))
			{
				return false;
			}
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PrintersKey + printerName.Replace('\\', ',')))
				{
					if (key == null)
					{
						return false;
					}
					driverName = key.GetValue("Printer Driver") as string;
					port = key.GetValue("Port") as string;
				}
			}
			catch (Exception)
			{
				driverName = null;
				port = null;
				return false;
			}
			return !string.IsNullOrEmpty(driverName) && !string.IsNullOrEmpty(port);
		}
	}
}
