using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUICommon.Actions.NavigationActions
{
	/// <summary>
	/// Searches on the field of a bound control (Navigation menu).
	/// </summary>
	public class FieldSearchAction : BaseAction
	{
		private readonly IBindable control;

		/// <summary>
		/// Creates the action for the control's table and field.
		/// </summary>
		public FieldSearchAction(DataController controller, IBindable control)
			: base(controller)
		{
			this.control = control;
			Text = "Field Search";
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// FieldSearch.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.FieldSearch; }
		}

		/// <summary>
		/// Loads the search on the control's table and field.
		/// </summary>
		public override void DoAction()
		{
			Controller.LoadSearch(control.TableName, control.FieldName);
		}
	}
}
