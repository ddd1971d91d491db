using System;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.Application.Navigation;
using PrivaLia.DB.Core;

namespace PrivaLia.AppUIWinForm.TreeView
{
	/// <summary>
	/// Catalog node of a bookmark (snapshot); its action loads the bookmark.
	/// </summary>
	public class AppSnapshotNode : AppTreeNode, IActionable
	{
		private const string SnapshotImageKey = "SheetSnapshot";

		private readonly BaseAction action;

		/// <summary>
		/// Creates the node of the bookmark.
		/// </summary>
		public AppSnapshotNode(SnapshotSetting snapshotSetting, BaseAction action) : this(new CVSnapshot(snapshotSetting), action)
		{
		}

		/// <summary>
		/// Creates the node of the snapshot.
		/// </summary>
		internal AppSnapshotNode(CVSnapshot cvSnapshot, BaseAction action)
			: base(cvSnapshot, cvSnapshot.Name, SnapshotImageKey)
		{
			this.action = action;
		}

		/// <summary>
		/// The action run when the node is opened.
		/// </summary>
		public BaseAction Action
		{
			get { return action; }
		}

		/// <summary>
		/// Updates the action's state.
		/// </summary>
		public void DetermineState()
		{
			action.DetermineState();
		}
	}
}
