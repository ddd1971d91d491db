using System;

namespace PrivaLia.AppSpec.Settings
{
	/// <summary>
	/// The separately licensed components.
	/// </summary>
	public enum PrivaLiaComponent
	{
		/// <summary>The Xpress desktop.</summary>
		Xpress,
		/// <summary>Facilitys.</summary>
		Facilitys,
		/// <summary>The dashboard.</summary>
		Dashboard,
		/// <summary>Custom dashboards.</summary>
		CustomDashboard,
		/// <summary>Rules administration.</summary>
		Rules
	}
}
