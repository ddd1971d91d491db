using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Actions.DataActions
{
	/// <summary>
	/// Adds a record to a table (Alt+I on the focused table).
	/// </summary>
	public class AddRecordAction : BaseAction
	{
		private readonly string tableName;

		/// <summary>
		/// Creates the action for the table.
		/// </summary>
		public AddRecordAction(DataController controller, string tableName)
			: base(controller)
		{
			this.tableName = tableName;
			Text = "Add Record";
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// AddRecord.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.AddRecord; }
		}

		/// <summary>
		/// Adds an empty record to the table and shows it.
		/// </summary>
		public override void DoAction()
		{
			Controller.AddRecord(tableName);
		}
	}
}
