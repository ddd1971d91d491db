using PrivaLia.Application.Navigation;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;
using System;

namespace PrivaLia.AppUICommon.Actions.NavigationActions
{
	/// <summary>
	/// Runs a search (Navigation menu and sheet menu).
	/// </summary>
	public class DataSearchAction : BaseAction
	{
		private readonly DBSearch search;

		/// <summary>
		/// Creates the action for the search; its text is the search's display name.
		/// </summary>
		public DataSearchAction(DataController controller, DBSearch search)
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
		/// DataSearch.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.DataSearch; }
		}

		/// <summary>
		/// Makes the search current and runs it.
		/// </summary>
		public override void DoAction()
		{
			Controller.CurrentSearch = new CVSearch(search);
			Controller.CurrentApplicationItem = Controller.CurrentSearch;
			Controller.SearchData(false);
		}
	}
}
