using System;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Moves the data context to a bookmark's: the given bookmark setting's, or without one the data
	/// controller's current bookmark.
	/// </summary>
	public class DriveContextFromSnapshotAction : BaseAction
	{
		/// <summary>
		/// Creates the action of the data controller.
		/// </summary>
		public DriveContextFromSnapshotAction(DataController controller)
			: base(controller)
		{
		}

		/// <summary>
		/// The data controller.
		/// </summary>
		public new DataController Controller
		{
			get { return (DataController)base.Controller; }
		}

		/// <summary>
		/// The bookmark whose context is used; null for the controller's current bookmark.
		/// </summary>
		public SnapshotSetting SnapshotSetting { get; set; }

		/// <summary>
		/// The bookmark's name, or "Drive Context From Bookmark" without a bookmark setting.
		/// </summary>
		public override string Text
		{
			get { return SnapshotSetting != null ? SnapshotSetting.Name : "Drive Context From Bookmark"; }
		}

		/// <summary>
		/// DriveContextFromSnapshot.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.DriveContextFromSnapshot; }
		}

		/// <summary>
		/// Enabled while there is a bookmark to take the context from.
		/// </summary>
		public override void DetermineState()
		{
			Enabled = SnapshotSetting != null || Controller.CurrentSnapshot != null;
		}

		/// <summary>
		/// Moves the context.
		/// </summary>
		public override void DoAction()
		{
			if (SnapshotSetting != null)
			{
				Controller.ContextEngine.NotifyContextChanged(SnapshotSetting.ContextDS, null);
			}
			else
			{
				Controller.DriveContextFromSnapshot();
			}
		}
	}
}
