using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Actions.DataActions
{
	/// <summary>
	/// Deletes the current record of a table (Alt+D on the focused table).
	/// </summary>
	public class DeleteRecordAction : BaseAction
	{
		private readonly string tableName;

		/// <summary>
		/// Creates the action for the table.
		/// </summary>
		public DeleteRecordAction(DataController controller, string tableName)
			: base(controller)
		{
			this.tableName = tableName;
			Text = "Delete Record";
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// DeleteRecord.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.DeleteRecord; }
		}

		/// <summary>
		/// Deletes the table's current record within the user's record security.
		/// </summary>
		public override void DoAction()
		{
			Controller.DeleteRecord(tableName, true);
		}
	}
}
