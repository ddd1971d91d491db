using System;
using PrivaLia.Application.Navigation;
using PrivaLia.AppUICommon.Controllers;

namespace PrivaLia.AppUICommon.Actions
{
	/// <summary>
	/// Opens a bookmark (an entry of the Window menu).
	/// </summary>
	public class LoadSnapshotAction : BaseAction
	{
		private readonly CVSnapshot snapshot;

		/// <summary>
		/// Creates the action for the bookmark; its text is the bookmark's name.
		/// </summary>
		public LoadSnapshotAction(BinderController controller, CVSnapshot snapshot)
			: base(controller)
		{
			this.snapshot = snapshot;
			Text = snapshot.Name;
		}

		/// <summary>
		/// The binder controller.
		/// </summary>
		public new BinderController Controller
		{
			get { return (BinderController)base.Controller; }
		}

		/// <summary>
		/// LoadSnapshot.
		/// </summary>
		public override ActionNameCategory NameOfAction
		{
			get { return ActionNameCategory.LoadSnapshot; }
		}

		/// <summary>
		/// Checked while the bookmark is the current one.
		/// </summary>
		public override void DetermineState()
		{
			IsChecked = Controller.CurrentSnapshot == snapshot;
		}

		/// <summary>
		/// Makes the bookmark current and opens it (or brings it to the front when open).
		/// </summary>
		public override void DoAction()
		{
			Controller.CurrentSnapshot = snapshot;
			Controller.LoadSnapshot();
		}
	}
}
