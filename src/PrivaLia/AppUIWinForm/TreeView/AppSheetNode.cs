using System;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.Application.Binders;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Catalog node of one sheet of a binder; its action opens the binder on that sheet.
	/// </summary>
	public class AppSheetNode : AppTreeNode, IActionable
	{
		private const string SheetImageKey = "Sheet";

		private readonly CVBinder cvBinder;
		private readonly BaseAction action;

		/// <summary>
		/// Creates the node of the binder's sheet.
		/// </summary>
		public AppSheetNode(CVSheet cvSheet, CVBinder cvBinder, BaseAction action)
			: base(cvSheet, cvSheet.Name, SheetImageKey)
		{
			this.cvBinder = cvBinder;
			this.action = action;
		}

		/// <summary>
		/// The binder the sheet belongs to.
		/// </summary>
		public CVBinder CVBinder
		{
			get { return cvBinder; }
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
	}
}
