using System;
using System.ComponentModel;

namespace PrivaLia.Utility
{
	/// <summary>
	/// How the desktop lays out binders, bookmarks and navigation at start and when saving.
	/// Values from Restore on are saved implicitly (Restore itself never is), so the order matters.
	/// </summary>
	public enum LayoutState
	{
		/// <summary>No layout is restored.</summary>
		[Description("None")]
		None = 0,
		/// <summary>Start with the favourites (dashboard).</summary>
		[Description("Dashboard")]
		Dashboard = 1,
		/// <summary>Start with the single dashboard binder.</summary>
		[Description("Single Binder")]
		SingleBinder = 2,
		/// <summary>Restore the saved layout without saving it again.</summary>
		[Description("Restore")]
		Restore = 3,
		/// <summary>Save only when the user asks.</summary>
		[Description("Maximize")]
		Maximize = 4,
		/// <summary>Layout of bookmarks (snapshots) only.</summary>
		[Description("Snapshot Mode")]
		SnapshotMode = 5,
		/// <summary>The Now layout (Facilitys).</summary>
		[Description("Now")]
		Now = 6,
		/// <summary>The Global layout.</summary>
		[Description("Global")]
		Global = 7,
		/// <summary>The Workflow layout.</summary>
		[Description("Workflow")]
		Workflow = 8,
		/// <summary>The Facilitys layout.</summary>
		[Description("Facilitys")]
		Facilitys = 9,
		/// <summary>The Profile layout.</summary>
		[Description("Profile")]
		Profile = 10,
		/// <summary>The Explorer layout.</summary>
		[Description("Explorer")]
		Explorer = 11
	}
}
