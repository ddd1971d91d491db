// Stand-in for Syncfusion.Windows.Forms.Tools.FlowLayoutConstraints, a third-party type that can't be had here: only the members the client and the framework call.
using System;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// How a FlowLayout places one control: whether it takes part, how it aligns in its row and
	/// whether it stretches into free space.
	/// </summary>
	public class FlowLayoutConstraints
	{
		private readonly bool active;
		private readonly HorzFlowAlign horzAlign;
		private readonly VertFlowAlign vertAlign;
		private readonly bool expandHorizontally;
		private readonly bool expandVertically;
		private readonly bool proportional;

		/// <summary>
		/// Constraints for a control: active (laid out at all), its horizontal and vertical alignment,
		/// whether it expands horizontally and vertically into free space, and whether free space
		/// is shared in proportion to the preferred sizes (otherwise equally).
		/// </summary>
		public FlowLayoutConstraints(bool active, HorzFlowAlign horzAlign, VertFlowAlign vertAlign,
			bool expandHorizontally, bool expandVertically, bool proportional)
		{
			this.active = active;
			this.horzAlign = horzAlign;
			this.vertAlign = vertAlign;
			this.expandHorizontally = expandHorizontally;
			this.expandVertically = expandVertically;
			this.proportional = proportional;
		}

		internal bool Active
		{
			get { return active; }
		}

		internal HorzFlowAlign HorzAlign
		{
			get { return horzAlign; }
		}

		internal VertFlowAlign VertAlign
		{
			get { return vertAlign; }
		}

		internal bool ExpandHorizontally
		{
			get { return expandHorizontally; }
		}

		internal bool ExpandVertically
		{
			get { return expandVertically; }
		}

		internal bool Proportional
		{
			get { return proportional; }
		}
	}
}
