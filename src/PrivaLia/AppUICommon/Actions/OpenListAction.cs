using System;
using PrivaLia.Application.Navigation;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Opens a list in the navigation (an entry of the Window and Navigation menus).
	/// </summary>
	public class OpenListAction : BaseAction
	{
		private readonly DBListTable list;

		/// <summary>
		/// Creates the action for the list; its text is the list's name.
		/// </summary>
		public OpenListAction(DataController controller, DBListTable list)
			: base(controller)
		{
			this.list = list;
			Text = list.Name;
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// OpenList.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.OpenList; }
		}

		/// <summary>
		/// Makes the list current and opens it.
		/// </summary>
		public override void DoAction()
		{
			Controller.CurrentList = new CVList(list);
			Controller.CurrentApplicationItem = Controller.CurrentList;
			Controller.OpenListAction.Invoke();
		}
	}
}
