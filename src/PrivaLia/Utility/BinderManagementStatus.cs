using System;

namespace PrivaLia.Utility
{
	/// <summary>
	/// What happens to a binder, sheet or bookmark; carried by ApplicationItemStatusEventArgs.
	/// The binder controller raises the names of the second group, the window manager, the
	/// catalog tree and the saved layouts use those of the first: each raised name equals the
	/// handled name that does the same thing, so that both sides meet.
	/// </summary>
	public enum BinderManagementStatus
	{
		/// <summary>Nothing changed (caption refresh only).</summary>
		Unchanged = 0,
		/// <summary>Show the binder in the main window.</summary>
		ShowInMainBinder = 1,
		/// <summary>Show the binder in the main window, driven by a context data set.</summary>
		ShowInMainBinderWithDataSet = 2,
		/// <summary>Load the binder into the window that already holds it.</summary>
		LoadInExisting = 3,
		/// <summary>Load the binder in a new, normal window.</summary>
		LoadInNew = 4,
		/// <summary>Load the binder in a new window that stays on top.</summary>
		LoadInNewTopMost = 5,
		/// <summary>Load the binder in a new modal window.</summary>
		LoadInNewModal = 6,
		/// <summary>Load the binder in a new modal window, driven by a context data set.</summary>
		LoadInNewModalWithDataSet = 7,
		/// <summary>A bookmark (snapshot) was created and is shown.</summary>
		CreateRecord = 8,
		/// <summary>A saved bookmark (snapshot) is loaded and shown.</summary>
		PrepopulateRecord = 9,
		/// <summary>The current bookmark (snapshot) is closed.</summary>
		OpenInEditMode = 10,
		/// <summary>The current bookmark (snapshot) is deleted.</summary>
		OpenInViewMode = 11,
		/// <summary>The binder was unloaded; its window goes away and the layout is saved.</summary>
		UnloadAndDispose = 12,
		/// <summary>The binder was unloaded; its window goes away and the layout is not saved.</summary>
		Close = 13,
		/// <summary>The binder's window goes away without moving the focus.</summary>
		CloseNoFocus = 14,
		/// <summary>Bring an open binder or bookmark to the front.</summary>
		Select = 15,
		/// <summary>A binder form became the current one.</summary>
		BinderOpened = 16,

		/// <summary>Raised for an open in the main window (same as ShowInMainBinder).</summary>
		OpenBinder = ShowInMainBinder,
		/// <summary>Raised for an open with a context data set (same as ShowInMainBinderWithDataSet).</summary>
		OpenBinderWithContext = ShowInMainBinderWithDataSet,
		/// <summary>Raised for an open in a new modal window (same as LoadInNewModal).</summary>
		OpenBinderNewWindow = LoadInNewModal,
		/// <summary>Raised for a new-window open with a context data set (same as LoadInNewModalWithDataSet).</summary>
		ConfigBinderURL = LoadInNewModalWithDataSet,
		/// <summary>Saved layout of a binder in a window on top (same as LoadInNewTopMost).</summary>
		OpenBinderTab = LoadInNewTopMost,
		/// <summary>Open in a new window chosen with Ctrl (same as LoadInNewTopMost).</summary>
		NewWindow = LoadInNewTopMost,
		/// <summary>Open in a new window chosen with Ctrl+Shift (same as LoadInNewModal).</summary>
		Maximized = LoadInNewModal,
		/// <summary>Open in a new normal window (same as LoadInNew).</summary>
		Normal = LoadInNew,
		/// <summary>Raised when a binder or bookmark is brought to the front (same as Select).</summary>
		ShowBinder = Select,
		/// <summary>Raised when the current binder is hidden (same as CloseNoFocus).</summary>
		HideBinder = CloseNoFocus,
		/// <summary>Raised when a bookmark is created (same as CreateRecord).</summary>
		CreateSnapshot = CreateRecord,
		/// <summary>Tested by the catalog when a bookmark is added (same as CreateRecord).</summary>
		BookmarkAdded = CreateRecord,
		/// <summary>Raised when a saved bookmark is loaded (same as PrepopulateRecord).</summary>
		LoadSnapshot = PrepopulateRecord,
		/// <summary>Raised when a bookmark is closed (same as OpenInEditMode).</summary>
		CloseSnapshot = OpenInEditMode,
		/// <summary>Raised when a bookmark is deleted (same as OpenInViewMode).</summary>
		DeleteSnapshot = OpenInViewMode,
		/// <summary>Tested by the catalog when a bookmark is removed (same as OpenInViewMode).</summary>
		BookmarkRemoved = OpenInViewMode,
		/// <summary>Raised when a binder is closed (same as UnloadAndDispose).</summary>
		CloseSelectedBinder = UnloadAndDispose,
		/// <summary>Tested by the catalog when a binder is closed (same as UnloadAndDispose).</summary>
		BinderRemoved = UnloadAndDispose,
		/// <summary>Raised when a binder is closed without saving settings (same as Close).</summary>
		CloseSelectedBinderNoSave = Close
	}
}
