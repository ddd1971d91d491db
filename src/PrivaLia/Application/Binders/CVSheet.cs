using System;
using PrivaLia.DB.Core;

namespace PrivaLia.Application.Binders
{
	/// <summary>
	/// A sheet of a binder.
	/// </summary>
	[Serializable]
	public class CVSheet : CVApplicationItem
	{
		[NonSerialized]
		private DataViewContext context;

		/// <summary>True when the sheet shows a report.</summary>
		public bool IsReport { get; set; }

		/// <summary>The data the loaded sheet shows; null while it is not loaded (not sent over the wire).</summary>
		public DataViewContext Context
		{
			get { return context; }
			set { context = value; }
		}
	}
}
