using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Actions.DataActions
{
	/// <summary>
	/// Copies the current record of the table, with its child records, to the list (Data > Copy To List).
	/// </summary>
	public class CopyRecordWithChildrenToListAction : BaseAction
	{
		private readonly string listLabel;
		private readonly string tableName;

		/// <summary>
		/// Creates the action for the list and table; its text is the list's label.
		/// </summary>
		public CopyRecordWithChildrenToListAction(DataController controller, string listLabel, string tableName)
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
		/// CopyRecordWithChildrenToList.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.CopyRecordWithChildrenToList; }
		}

		/// <summary>
		/// Copies the record with its child records under the list.
		/// </summary>
		public override void DoAction()
		{
			Controller.CopyToList(listLabel, tableName, true, false);
		}
	}
}
