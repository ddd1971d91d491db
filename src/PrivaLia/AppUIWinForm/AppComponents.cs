using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// A set of tool strip buttons defined by the application assembly (one subclass per set),
	/// shown on the main tool strip when the user may read its rights id.
	/// </summary>
	public class AppComponents
	{
		private readonly List<ToolStripButton> toolStripButtons = new List<ToolStripButton>();

		/// <summary>
		/// Rights id of the set; zero means the set is not shown.
		/// </summary>
		public long AppComponentsId { get; protected set; }

		/// <summary>
		/// The buttons of the set, in display order.
		/// </summary>
		public List<ToolStripButton> ToolStripButtons
		{
			get { return toolStripButtons; }
		}
	}
}
