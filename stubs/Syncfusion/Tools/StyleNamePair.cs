// Stand-in for Syncfusion.Windows.Forms.Tools.StyleNamePair, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A node style with the name it is registered under.
	/// </summary>
	public class StyleNamePair
	{
		private readonly string name;
		private readonly TreeNodeAdvStyleInfo style;

		/// <summary>
		/// Pairs a name with a style.
		/// </summary>
		public StyleNamePair(string name, TreeNodeAdvStyleInfo style)
		{
			this.name = name;
			this.style = style;
		}

		/// <summary>
		/// The style's name.
		/// </summary>
		internal string Name
		{
			get { return name; }
		}

		/// <summary>
		/// The style.
		/// </summary>
		internal TreeNodeAdvStyleInfo Style
		{
			get { return style; }
		}
	}
}
