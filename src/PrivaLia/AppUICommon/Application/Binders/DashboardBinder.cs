using System;
using PrivaLia.AppUICommon.Controllers;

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
			: base(BinderController.DashboardBinderId, "Dashboard", "Dashboard")
		{
		}
	}
}
