using System;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Application.Binders;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Catalog node of a binder; its action opens the binder.
	/// </summary>
	public class AppBinderNode : AppTreeNode, IActionable
	{
		private readonly BaseAction action;

		/// <summary>
		/// Creates the node of the binder.
		/// </summary>
		public AppBinderNode(CVBinder cvBinder, BaseAction action)
			: base(cvBinder, cvBinder.Name, cvBinder.ApplicationIcon.ToString())
		{
			this.action = action;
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
