using System;
using PrivaLia.Application.Navigation;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Opens a search in the navigation (an entry of the Window and Navigation menus).
	/// </summary>
	public class OpenSearchAction : BaseAction
	{
		private readonly DBSearch search;

		/// <summary>
		/// Creates the action for the search; its text is the search's display name.
		/// </summary>
		public OpenSearchAction(DataController controller, DBSearch search)
			: base(controller)
		{
			this.search = search;
			Text = search.DisplayName;
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// OpenSearch.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.OpenSearch; }
		}

		/// <summary>
		/// Checked while the search is the current navigation item.
		/// </summary>
		public override void DetermineState()
		{
			CVSearch current = Controller.CurrentNavItem as CVSearch;
			IsChecked = current != null && current.DBSearch == search;
		}

		/// <summary>
		/// Makes the search current and opens it.
		/// </summary>
		public override void DoAction()
		{
			Controller.CurrentSearch = new CVSearch(search);
			Controller.CurrentApplicationItem = Controller.CurrentSearch;
			Controller.OpenSearchAction.Invoke();
		}
	}
}
