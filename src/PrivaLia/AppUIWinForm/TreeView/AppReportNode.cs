using System;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Reports;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility.EventArgs;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Catalog node of a desktop report; its action opens the report's binder, and its text can be
	/// edited to rename the report.
	/// </summary>
	public class AppReportNode : AppTreeNode, IActionable
	{
		private const string ReportImageKey = "Report";

		private readonly ReportSpec reportSpec;
		private readonly BaseAction action;
		private readonly bool isNewReport;

		/// <summary>
		/// Creates the node of the report; isNewReport marks a report just created by the user.
		/// </summary>
		public AppReportNode(ReportSpec reportSpec, BaseAction action, bool isNewReport)
			: base(CreateReportBinder(reportSpec), reportSpec.AppSpecification.ObjectName, ReportImageKey)
		{
			this.reportSpec = reportSpec;
			this.action = action;
			this.isNewReport = isNewReport;
		}

		/// <summary>
		/// The report's specification.
		/// </summary>
		public ReportSpec ReportSpec
		{
			get { return reportSpec; }
		}

		/// <summary>
		/// The action run when the node is opened.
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

		/// <summary>
		/// True when the name can be given to the report: not blank and not the name of another
		/// report beside it.
		/// </summary>
		public bool ValidateReportName(string name)
		{
			if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
			{
				return false;
			}
			if (Parent != null)
			{
				foreach (TreeNodeAdv sibling in Parent.Nodes)
				{
					if (sibling != this && sibling is AppReportNode &&
						string.Equals(sibling.Text, name.Trim(), StringComparison.OrdinalIgnoreCase))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Renames the report in the application object repository; false when the rename failed.
		/// </summary>
		public bool ChangeReportName(string name)
		{
			if (!ValidateReportName(name))
			{
				return false;
			}
			if (!isNewReport && string.Equals(name.Trim(), reportSpec.AppSpecification.ObjectName, StringComparison.Ordinal))
			{
				return true;
			}
			string oldName = reportSpec.AppSpecification.ObjectName;
			reportSpec.AppSpecification.ObjectName = name.Trim();
			try
			{
				CVEngine.Instance.GetAppObjectProvider().Save(reportSpec, new AppSpecChangeInfo(CVEngine.Instance.CurrentUser.Name, "Renaming from Desktop"));
				// The report's binder takes its name from the spec; its sheet, its open window and sheet tab,
				// and the help panel show the new name too.
				string newName = reportSpec.AppSpecification.ObjectName;
				((CVBinder)CVApplicationItem).SheetList.ForEach(sheet => sheet.Name = newName);
				foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
				{
					BinderPanel panel = form as BinderPanel;
					if (panel != null && panel.Binder.RecordId == reportSpec.AppSpecification.RecordId)
					{
						panel.Text = newName;
						panel.Binder.CVBinder.SheetList.ForEach(sheet => sheet.Name = newName);
						foreach (SheetTabPage page in panel.TabControl.TabPages)
						{
							page.Text = page.Sheet.Name = newName;
						}
					}
				}
				BinderController controller = action.Controller as BinderController;
				if (controller != null && controller.UpdateHelpEventHandler != null)
				{
					controller.UpdateHelpEventHandler(CVApplicationItem, new UpdateHelpEventArgs(UpdateHelpEventArgs.HelpType.Binder));
				}
				return true;
			}
			catch (Exception ex)
			{
				reportSpec.AppSpecification.ObjectName = oldName;
				PrivaLia.AppUIWinForm.Instrumentation.AppUIWinFormInstrumentor.AppUIWinFormMessages.Error(ex);
				return false;
			}
		}

		private static DesktopReportBinder CreateReportBinder(ReportSpec reportSpec)
		{
			if (reportSpec == null)
			{
				throw new ArgumentNullException("reportSpec");
			}
			return new DesktopReportBinder(reportSpec);
		}
	}
}
