using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;
using System;

namespace PrivaLia.AppUICommon.Actions.NavigationActions
{
	/// <summary>
	/// Opens the document search of the document repository (Docushare).
	/// </summary>
	public class OpenDocumentSearchAction : BaseAction
	{
		private readonly DBDocSearch search;

		/// <summary>
		/// Creates the action for the document search.
		/// </summary>
		public OpenDocumentSearchAction(DocumentManagementController controller, DBDocSearch search)
			: base(controller)
		{
			this.search = search;
			Text = "Search Documents";
		}

		/// <summary>
		/// The document management controller.
		/// </summary>
		public new DocumentManagementController Controller
		{
			get { return (DocumentManagementController)base.Controller; }
		}

		/// <summary>
		/// OpenDocumentSearch.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.OpenDocumentSearch; }
		}

		/// <summary>
		/// Runs the repository's document search.
		/// </summary>
		public override void DoAction()
		{
			Controller.SearchDocuments();
		}
	}
}
