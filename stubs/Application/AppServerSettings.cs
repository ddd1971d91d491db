// Stand-in for the customer application assembly PrivaLia.Application.dll: the servers it names.
using System.Collections.Generic;

namespace PrivaLia
{
	/// <summary>
	/// The application servers the desktop may use when neither the command line nor the config names one.
	/// </summary>
	public class AppServerSettings
	{
		public AppServerSettings()
		{
			HostNames = new List<string> { "localhost" };
			Ports = new List<int> { 9500 };
		}

		public List<string> HostNames { get; private set; }

		public List<int> Ports { get; private set; }
	}
}
