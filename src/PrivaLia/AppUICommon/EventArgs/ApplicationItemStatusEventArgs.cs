using PrivaLia.Application;
using PrivaLia.DB.Core;
using PrivaLia.Utility;
using System;

namespace PrivaLia.AppUICommon.EventArgs
{
	/// <summary>
	/// A change of a catalog item's state (a binder opened, shown, closed; a bookmark added...).
	/// </summary>
	public class ApplicationItemStatusEventArgs : System.EventArgs
	{
		private readonly BinderManagementStatus itemStatus;
		private readonly CVApplicationItem cvApplicationItem;

		/// <summary>
		/// The item and what happened to it.
		/// </summary>
		public ApplicationItemStatusEventArgs(BinderManagementStatus itemStatus, CVApplicationItem cvApplicationItem)
		{
			this.itemStatus = itemStatus;
			this.cvApplicationItem = cvApplicationItem;
		}

		/// <summary>
		/// What happened to the item.
		/// </summary>
		public BinderManagementStatus ItemStatus
		{
			get { return itemStatus; }
		}

		/// <summary>
		/// The item.
		/// </summary>
		public CVApplicationItem CVApplicationItem
		{
			get { return cvApplicationItem; }
		}

		/// <summary>
		/// The item's record id, -1 without an item.
		/// </summary>
		public long RecordId
		{
			get { return cvApplicationItem != null ? cvApplicationItem.RecordId : -1; }
		}

		/// <summary>
		/// The sheet to show first, null for the binder's own choice.
		/// </summary>
		public string SelectedSheet { get; set; }

		/// <summary>
		/// Context data to open the binder with, null for none.
		/// </summary>
		public DataSetCV ContextDS { get; set; }
	}
}
