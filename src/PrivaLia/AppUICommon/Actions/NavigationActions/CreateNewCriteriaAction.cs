using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm;
using System;

namespace PrivaLia.AppUICommon.Actions.NavigationActions
{
	/// <summary>
	/// Starts a new search criterion on the field of a bound control (Navigation menu).
	/// </summary>
	public class CreateNewCriteriaAction : BaseAction
	{
		private readonly IBindable control;

		/// <summary>
		/// Creates the action for the control's table and field.
		/// </summary>
		public CreateNewCriteriaAction(DataController controller, IBindable control)
			: base(controller)
		{
			this.control = control;
			Text = "New Criteria";
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// CreateNewCriteria.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.CreateNewCriteria; }
		}

		/// <summary>
		/// Adds a criterion on the control's field to the current search.
		/// </summary>
		public override void DoAction()
		{
			Controller.AddCriterion(control.TableName, control.FieldName);
		}
	}
}
