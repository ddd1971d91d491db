using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Actions.DataActions
{
	/// <summary>
	/// Copies the child records of the table's current record to the list (Data > Copy To List).
	/// </summary>
	public class CopyChildRecordsToListAction : BaseAction
	{
		private readonly string listLabel;
		private readonly string tableName;

		/// <summary>
		/// Creates the action for the list and table; its text is the list's label.
		/// </summary>
		public CopyChildRecordsToListAction(DataController controller, string listLabel, string tableName)
			: base(controller)
		{
			this.listLabel = listLabel;
			this.tableName = tableName;
			Text = listLabel;
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// CopyChildRecordsToList.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.CopyChildRecordsToList; }
		}

		/// <summary>
		/// Copies the child records of the record under the list.
		/// </summary>
		public override void DoAction()
		{
			Controller.CopyToList(listLabel, tableName, true, true);
		}
	}
}
