// Stand-in for Syncfusion.Windows.Forms.Tools.FlowLayout, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// Lays out the controls of a container in rows (Horizontal) or columns (Vertical), wrapping
	/// when a row or column is full. Only controls given constraints with
	/// <see cref="SetConstraints"/> are placed; an AutoLabel on the left of a placed control gets
	/// room in front of it. Free space in a row goes to the controls that expand, or, when none
	/// does and the alignment is Justify, into the gaps between the controls.
	/// </summary>
	public class FlowLayout
	{
		private readonly Dictionary<Control, FlowLayoutConstraints> constraints = new Dictionary<Control, FlowLayoutConstraints>();
		private readonly Dictionary<Control, Size> preferredSizes = new Dictionary<Control, Size>();
		private readonly Dictionary<Control, Size> minimumSizes = new Dictionary<Control, Size>();
		private readonly List<Control> order = new List<Control>();
		private Control containerControl;
		private FlowLayoutMode layoutMode;
		private FlowAlignment alignment;
		private int hGap;
		private int vGap;
		private int topMargin;
		private int bottomMargin;
		private int horzNearMargin;
		private int horzFarMargin;
		private bool inLayout;

		/// <summary>
		/// A layout for a container with a direction, an alignment and the horizontal and vertical
		/// gaps between controls.
		/// </summary>
		public FlowLayout(Control containerControl, FlowLayoutMode layoutMode, FlowAlignment alignment, int hGap, int vGap)
		{
			this.layoutMode = layoutMode;
			this.alignment = alignment;
			this.hGap = hGap;
			this.vGap = vGap;
			ContainerControl = containerControl;
		}

		/// <summary>
		/// How free space in a row (or column) is shared.
		/// </summary>
		public FlowAlignment Alignment
		{
			get { return alignment; }
			set
			{
				alignment = value;
				Relayout();
			}
		}

		/// <summary>
		/// Rows (Horizontal) or columns (Vertical).
		/// </summary>
		public FlowLayoutMode LayoutMode
		{
			get { return layoutMode; }
			set
			{
				layoutMode = value;
				Relayout();
			}
		}

		/// <summary>
		/// Space above the first row.
		/// </summary>
		public int TopMargin
		{
			get { return topMargin; }
			set
			{
				topMargin = value;
				Relayout();
			}
		}

		/// <summary>
		/// Space below the last row; in Vertical mode a column wraps before reaching it.
		/// </summary>
		public int BottomMargin
		{
			get { return bottomMargin; }
			set
			{
				bottomMargin = value;
				Relayout();
			}
		}

		/// <summary>
		/// Space on the left of each row.
		/// </summary>
		public int HorzNearMargin
		{
			get { return horzNearMargin; }
			set
			{
				horzNearMargin = value;
				Relayout();
			}
		}

		/// <summary>
		/// Space on the right of each row.
		/// </summary>
		public int HorzFarMargin
		{
			get { return horzFarMargin; }
			set
			{
				horzFarMargin = value;
				Relayout();
			}
		}

		/// <summary>
		/// The container whose controls are laid out; the layout runs whenever it lays out.
		/// </summary>
		public Control ContainerControl
		{
			get { return containerControl; }
			set
			{
				if (containerControl == value)
				{
					return;
				}
				if (containerControl != null)
				{
					containerControl.Layout -= OnContainerLayout;
				}
				containerControl = value;
				if (containerControl != null)
				{
					containerControl.Layout += OnContainerLayout;
				}
				Relayout();
			}
		}

		/// <summary>
		/// Sets how a control is placed; its current size becomes its preferred size unless one
		/// was set.
		/// </summary>
		public void SetConstraints(Control control, FlowLayoutConstraints flowConstraints)
		{
			if (!order.Contains(control))
			{
				order.Add(control);
				control.VisibleChanged += OnItemVisibleChanged;
				control.Disposed += OnItemDisposed;
			}
			constraints[control] = flowConstraints;
			if (!preferredSizes.ContainsKey(control))
			{
				preferredSizes[control] = control.Size;
			}
			Relayout();
		}

		/// <summary>
		/// The smallest size the layout gives a control when space is short.
		/// </summary>
		public void SetMinimumSize(Control control, Size size)
		{
			minimumSizes[control] = size;
			Relayout();
		}

		/// <summary>
		/// The size the layout gives a control before sharing out free space.
		/// </summary>
		public void SetPreferredSize(Control control, Size size)
		{
			preferredSizes[control] = size;
			Relayout();
		}

		private void OnItemVisibleChanged(object sender, EventArgs e)
		{
			Relayout();
		}

		private void OnItemDisposed(object sender, EventArgs e)
		{
			Control control = (Control) sender;
			order.Remove(control);
			constraints.Remove(control);
			preferredSizes.Remove(control);
			minimumSizes.Remove(control);
		}

		private void OnContainerLayout(object sender, LayoutEventArgs e)
		{
			LayoutControls();
		}

		private void Relayout()
		{
			if (containerControl != null)
			{
				containerControl.PerformLayout();
			}
		}

		private sealed class Item
		{
			public Control Control;
			public FlowLayoutConstraints Constraints;
			public Size Preferred;
			public Size Minimum;
			public int Lead;
			public Rectangle Cell;
		}

		private List<Item> CollectItems()
		{
			Dictionary<Control, int> leads = new Dictionary<Control, int>();
			foreach (Control child in containerControl.Controls)
			{
				AutoLabel label = child as AutoLabel;
				if (label != null && label.LabeledControl != null && label.Position == AutoLabelPosition.Left)
				{
					leads[label.LabeledControl] = label.SpaceNeeded;
				}
			}

			List<Item> items = new List<Item>();
			// controls keep the order in which they are in the container
			foreach (Control child in containerControl.Controls)
			{
				FlowLayoutConstraints c;
				if (!constraints.TryGetValue(child, out c) || !c.Active)
				{
					continue;
				}
				if (containerControl.Visible && !child.Visible)
				{
					continue;
				}
				Item item = new Item { Control = child, Constraints = c };
				item.Preferred = preferredSizes.ContainsKey(child) ? preferredSizes[child] : child.Size;
				item.Minimum = minimumSizes.ContainsKey(child) ? minimumSizes[child] : Size.Empty;
				int lead;
				item.Lead = leads.TryGetValue(child, out lead) ? lead : 0;
				items.Add(item);
			}
			return items;
		}

		private void LayoutControls()
		{
			if (inLayout || containerControl == null)
			{
				return;
			}
			inLayout = true;
			try
			{
				List<Item> items = CollectItems();
				if (items.Count == 0)
				{
					return;
				}
				Rectangle area = containerControl.DisplayRectangle;
				Rectangle inner = new Rectangle(area.Left + horzNearMargin, area.Top + topMargin,
					Math.Max(0, area.Width - horzNearMargin - horzFarMargin),
					Math.Max(0, area.Height - topMargin - bottomMargin));
				if (layoutMode == FlowLayoutMode.Horizontal)
				{
					LayoutRows(items, inner);
				}
				else
				{
					LayoutColumns(items, inner);
				}
				foreach (Item item in items)
				{
					item.Control.Bounds = PlaceInCell(item);
				}
			}
			finally
			{
				inLayout = false;
			}
		}

		private void LayoutRows(List<Item> items, Rectangle inner)
		{
			int top = inner.Top;
			int index = 0;
			while (index < items.Count)
			{
				// fill a row
				List<Item> row = new List<Item>();
				int used = 0;
				while (index < items.Count)
				{
					Item item = items[index];
					int width = Math.Min(item.Lead + item.Preferred.Width, Math.Max(inner.Width, item.Lead + item.Minimum.Width));
					int needed = row.Count == 0 ? width : used + hGap + width;
					if (row.Count > 0 && needed > inner.Width)
					{
						break;
					}
					item.Cell = new Rectangle(0, 0, width, item.Preferred.Height);
					row.Add(item);
					used = needed;
					index++;
				}

				int rowHeight = 0;
				foreach (Item item in row)
				{
					rowHeight = Math.Max(rowHeight, item.Preferred.Height);
				}
				int[] extra = ShareFreeSpace(row, inner.Width - used, true);
				int x = inner.Left;
				int spread = 0;
				bool anyExpands = row.Exists(i => i.Constraints.ExpandHorizontally);
				if (!anyExpands && alignment == FlowAlignment.Justify && row.Count > 1)
				{
					spread = Math.Max(0, inner.Width - used) / (row.Count - 1);
				}
				for (int i = 0; i < row.Count; i++)
				{
					Item item = row[i];
					item.Cell = new Rectangle(x, top, item.Cell.Width + extra[i], rowHeight);
					x += item.Cell.Width + hGap + spread;
				}
				top += rowHeight + vGap;
			}
		}

		private void LayoutColumns(List<Item> items, Rectangle inner)
		{
			int left = inner.Left;
			int index = 0;
			while (index < items.Count)
			{
				List<Item> column = new List<Item>();
				int used = 0;
				while (index < items.Count)
				{
					Item item = items[index];
					int height = item.Preferred.Height;
					int needed = column.Count == 0 ? height : used + vGap + height;
					if (column.Count > 0 && needed > inner.Height)
					{
						break;
					}
					item.Cell = new Rectangle(0, 0, item.Lead + item.Preferred.Width, height);
					column.Add(item);
					used = needed;
					index++;
				}

				int columnWidth = 0;
				foreach (Item item in column)
				{
					columnWidth = Math.Max(columnWidth, item.Cell.Width);
				}
				int[] extra = ShareFreeSpace(column, inner.Height - used, false);
				int y = inner.Top;
				int spread = 0;
				bool anyExpands = column.Exists(i => i.Constraints.ExpandVertically);
				if (!anyExpands && alignment == FlowAlignment.Justify && column.Count > 1)
				{
					spread = Math.Max(0, inner.Height - used) / (column.Count - 1);
				}
				for (int i = 0; i < column.Count; i++)
				{
					Item item = column[i];
					item.Cell = new Rectangle(left, y, columnWidth, item.Cell.Height + extra[i]);
					y += item.Cell.Height + vGap + spread;
				}
				left += columnWidth + hGap;
			}
		}

		/// <summary>
		/// Shares free space among the items that expand in the flow direction: in proportion to
		/// their preferred sizes when their constraints say so, otherwise equally.
		/// </summary>
		private static int[] ShareFreeSpace(List<Item> line, int free, bool horizontal)
		{
			int[] extra = new int[line.Count];
			if (free <= 0)
			{
				return extra;
			}
			List<int> expanding = new List<int>();
			int total = 0;
			for (int i = 0; i < line.Count; i++)
			{
				FlowLayoutConstraints c = line[i].Constraints;
				if (horizontal ? c.ExpandHorizontally : c.ExpandVertically)
				{
					expanding.Add(i);
					total += horizontal ? line[i].Preferred.Width : line[i].Preferred.Height;
				}
			}
			if (expanding.Count == 0)
			{
				return extra;
			}
			int given = 0;
			foreach (int i in expanding)
			{
				int size = horizontal ? line[i].Preferred.Width : line[i].Preferred.Height;
				extra[i] = line[i].Constraints.Proportional && total > 0
					? free * size / total
					: free / expanding.Count;
				given += extra[i];
			}
			// rounding leftovers go to the last expanding item
			extra[expanding[expanding.Count - 1]] += free - given;
			return extra;
		}

		/// <summary>
		/// The control's bounds within its cell: after the room for its label, aligned
		/// horizontally and vertically as its constraints say.
		/// </summary>
		private Rectangle PlaceInCell(Item item)
		{
			Rectangle cell = item.Cell;
			int cellLeft = cell.Left + item.Lead;
			int cellWidth = Math.Max(0, cell.Width - item.Lead);
			int width = Math.Max(Math.Min(item.Preferred.Width, cellWidth), item.Minimum.Width);
			int x = cellLeft;
			bool fill = item.Constraints.HorzAlign == HorzFlowAlign.Justify
				|| (layoutMode == FlowLayoutMode.Vertical && item.Constraints.ExpandHorizontally);
			if (fill)
			{
				width = Math.Max(width, cellWidth);
			}
			else if (item.Constraints.HorzAlign == HorzFlowAlign.Center)
			{
				x = cellLeft + (cellWidth - width) / 2;
			}

			int height = Math.Min(item.Preferred.Height, cell.Height);
			height = Math.Max(height, item.Minimum.Height);
			if (item.Constraints.ExpandVertically)
			{
				height = Math.Max(height, cell.Height);
			}
			int y = cell.Top;
			switch (item.Constraints.VertAlign)
			{
				case VertFlowAlign.Center:
					y = cell.Top + (cell.Height - height) / 2;
					break;
			}
			return new Rectangle(x, y, width, height);
		}
	}
}
