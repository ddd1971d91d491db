using System;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.Application.Navigation;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Catalog node of a search (or of the document search); its action opens the search.
	/// </summary>
	public class AppSearchNode : AppTreeNode, IActionable
	{
		private const string SearchImageKey = "Search";

		private readonly BaseAction action;

		/// <summary>
		/// Creates the node of a data search.
		/// </summary>
		public AppSearchNode(DBSearch dbSearch, BaseAction action) : this(new CVSearch(dbSearch), action)
		{
		}

		/// <summary>
		/// Creates the node of a navigation item (a search or the document search).
		/// </summary>
		public AppSearchNode(CVNavItem cvNavItem, BaseAction action)
			: base(cvNavItem, cvNavItem.Name, SearchImageKey)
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
