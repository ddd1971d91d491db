using System;
using System.Windows.Forms;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// MDI child window of the custom dashboard binder (licensed component CustomDashboard).
	/// </summary>
	public class DashboardPanel : Form
	{
		private readonly DataController dataController;
		private readonly BinderController binderController;
		private readonly ActivityController activityController;

		/// <summary>
		/// Creates the dashboard window for the controllers.
		/// </summary>
		public DashboardPanel(DataController dataController, BinderController binderController, ActivityController activityController)
		{
			this.dataController = dataController;
			this.binderController = binderController;
			this.activityController = activityController;
			Text = "Dashboard";
			ShowInTaskbar = false;
		}

		/// <summary>
		/// Fills the dashboard when it is first shown: its panels are the maker's WPF dashboard, which is not rebuilt
		/// here, so the window stays empty.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
		}
	}
}
