using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;
using System;

namespace PrivaLia.AppUICommon.Actions.NavigationActions
{
	/// <summary>
	/// Makes a saved search public or private (the check box of the Save Search dialog).
	/// </summary>
	public class MakeSearchPublicAction : BaseAction
	{
		private readonly DBSearch search;

		/// <summary>
		/// Creates the action for the search.
		/// </summary>
		public MakeSearchPublicAction(DataController controller, DBSearch search)
			: base(controller)
		{
			this.search = search;
			Text = "Private";
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// The search.
		/// </summary>
		public DBSearch Search
		{
			get { return search; }
		}

		/// <summary>
		/// MakeSearchPublic.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.MakeSearchPublic; }
		}

		/// <summary>
		/// Checked while the search is private.
		/// </summary>
		public override void DetermineState()
		{
			IsChecked = !search.IsPublic;
		}

		/// <summary>
		/// Makes the search private (checked) or public.
		/// </summary>
		public override void DoAction()
		{
			search.IsPublic = !search.IsPublic;
		}
	}
}
