using System;

namespace PrivaLia.AppUICommon.Application.Binders
{
	/// <summary>
	/// The dashboard binder (record id -20).
	/// </summary>
	public class DashboardBinder : CVBinder
	{
		/// <summary>
		/// The dashboard binder.
		/// </summary>
		public DashboardBinder()
			: base(-20, "Dashboard", "Dashboard")
		{
		}
	}
}
