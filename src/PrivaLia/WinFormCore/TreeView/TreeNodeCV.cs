using System;

namespace PrivaLia.WinFormCore.TreeView
{
	/// <summary>
	/// The framework's tree node, a TreeNodeAdv with a text.
	/// </summary>
	public class TreeNodeCV : Syncfusion.Windows.Forms.Tools.TreeNodeAdv
	{
		/// <summary>
		/// A node showing text.
		/// </summary>
		public TreeNodeCV(string text)
			: base(text)
		{
		}
	}
}
