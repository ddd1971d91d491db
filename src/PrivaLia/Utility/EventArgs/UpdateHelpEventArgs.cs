using System;
using System.Collections;
using System.Collections.Specialized;

namespace PrivaLia.Utility.EventArgs
{
	/// <summary>
	/// Asks the help panels to show help for a control, sheet, binder, action, tab or catalog item.
	/// </summary>
	public class UpdateHelpEventArgs : System.EventArgs
	{
		/// <summary>
		/// What the help is about. The catalog and binder controller raise the names of the second
		/// group; each equals the kind of help the help panel shows for it.
		/// </summary>
		public enum HelpType
		{
			/// <summary>A control on a sheet.</summary>
			ControlHelp = 0,
			/// <summary>A sheet.</summary>
			SheetHelp = 1,
			/// <summary>A binder (the sender is the binder or the binder controller).</summary>
			BinderHelp = 2,
			/// <summary>An action (the sender is the action).</summary>
			ActionHelp = 3,
			/// <summary>A tab group: Topic and Description are shown.</summary>
			TabGroupHelp = 4,
			/// <summary>A tab: Topic and Description are shown.</summary>
			TabHelp = 5,

			/// <summary>The current binder (same as BinderHelp).</summary>
			Binder = BinderHelp,
			/// <summary>A binder or sheet node of the catalog (same as BinderHelp).</summary>
			SheetNode = BinderHelp,
			/// <summary>The current bookmark (same as TabHelp).</summary>
			Snapshot = TabHelp,
			/// <summary>A bookmark node of the catalog (same as TabHelp).</summary>
			SnapshotNode = TabHelp,
			/// <summary>A search or list node of the catalog (same as TabGroupHelp).</summary>
			NavigationNode = TabGroupHelp
		}

		private readonly HelpType helpCategory;

		/// <summary>
		/// Help of the given kind with no text yet.
		/// </summary>
		public UpdateHelpEventArgs(HelpType helpCategory)
		{
			this.helpCategory = helpCategory;
		}

		/// <summary>
		/// Help of the given kind about topic, with its description.
		/// </summary>
		public UpdateHelpEventArgs(HelpType helpCategory, string topic, string description)
			: this(helpCategory)
		{
			Topic = topic;
			Description = description;
		}

		/// <summary>
		/// The kind of help asked for.
		/// </summary>
		public HelpType HelpCategory
		{
			get { return helpCategory; }
		}

		/// <summary>
		/// The title (a sheet, item or variable name).
		/// </summary>
		public string Topic { get; set; }

		/// <summary>
		/// The description text (may hold HTML).
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The table the control is bound to.
		/// </summary>
		public string TableName { get; set; }

		/// <summary>
		/// The field (or space-separated fields) the control is bound to.
		/// </summary>
		public string FieldName { get; set; }

		/// <summary>
		/// How to use the kind of control.
		/// </summary>
		public string ProductDescription { get; set; }

		/// <summary>
		/// The kind of control (section key of the control help).
		/// </summary>
		public string ProductType { get; set; }

		/// <summary>
		/// The input mask of the control.
		/// </summary>
		public string MaskInfo { get; set; }

		/// <summary>
		/// Expressions attached to the control: name to expression text.
		/// </summary>
		public IDictionary ExpressionList { get; set; }

		/// <summary>
		/// The tables the sheet shows.
		/// </summary>
		public StringCollection SheetTables { get; set; }

		/// <summary>
		/// The lookup tables the sheet uses.
		/// </summary>
		public StringCollection SheetLookups { get; set; }

		/// <summary>
		/// The context that drives the sheet.
		/// </summary>
		public StringCollection SheetContextStrings { get; set; }

		/// <summary>
		/// Tables the sheet does not synchronize to, descendants included.
		/// </summary>
		public StringCollection NoSynchList { get; set; }

		/// <summary>
		/// Tables the sheet does not synchronize to.
		/// </summary>
		public StringCollection ProhibitSynchList { get; set; }
	}
}
