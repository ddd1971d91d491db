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
		/// Fills the dashboard when it is first shown.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			// The dashboard's panels come from the user's dashboard definitions on the server (later pass).
			throw new NotImplementedException();
		}
	}
}
