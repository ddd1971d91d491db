using System;
using PrivaLia.AppSpec.Reports;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Actions.ReportActions;
using PrivaLia.Application;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Catalog node that creates a new report of one type (chart or pivot) when opened.
	/// </summary>
	public class AppNewReportNode : AppTreeNode, IActionable
	{
		private readonly NewReportAction action;

		/// <summary>
		/// Creates the node for new reports of the type.
		/// </summary>
		public AppNewReportNode(ReportType reportType, NewReportAction action)
			: base(new CVApplicationItem(), action.Text, "New" + reportType)
		{
			this.action = action;
		}

		/// <summary>
		/// The action that creates the report.
		/// </summary>
		public BaseAction Action
		{
			get { return action; }
		}

		/// <summary>
		/// Updates the action's state.
		/// </summary>
		public void DetermineState()
		{
			action.DetermineState();
		}
	}
}
