using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

namespace PrivaLia.AppUICommon.Actions.DataActions
{
	/// <summary>
	/// Copies the current record of the table to the list (Data > Copy To List).
	/// </summary>
	public class CopyRecordToListAction : BaseAction
	{
		private readonly string listLabel;
		private readonly string tableName;

		/// <summary>
		/// Creates the action for the list and table; its text is the list's label.
		/// </summary>
		public CopyRecordToListAction(DataController controller, string listLabel, string tableName)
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
		/// CopyRecordToList.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.CopyRecordToList; }
		}

		/// <summary>
		/// Copies the record under the list.
		/// </summary>
		public override void DoAction()
		{
			Controller.CopyToList(listLabel, tableName, false, false);
		}
	}
}
