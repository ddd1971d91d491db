/*
 * Tree node for the diagnostics panel that carries a trace object, its context output and a
 * start-event flag, optionally in bold.
 */
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.WinFormCore;
using PrivaLia.WinFormCore.TreeView;
using PrivaLia.Utility;
using PrivaLia.Utility.Tracing;

namespace PrivaLia.AppClient.UI.DiagnosticsPanel
{
	public class TreeNodeTrace : TreeNodeCV
	{
		public string ContextOutput { get; set; }
		public TraceObject TraceObject { get; set; }
		public bool IsStartEvent { get; set; }
		public TreeNodeTrace(string text) : base(text)
		{ }
		public TreeNodeTrace(string text, bool useBoldFont) : base(text)
		{
			// Without the flag, the node keeps the font it already has.
			if (useBoldFont)
			{
				this.Font = WinFormsUtil.SmallBoldAppClientFont;
			}
		}		
	}
}
