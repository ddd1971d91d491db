// Stand-in for Syncfusion.Windows.Forms.Tools.TreeViewAdv, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A tree control that draws its <see cref="TreeNodeAdv"/> nodes itself: rows of the nodes'
	/// own heights, indented by level, with optional lines and plus/minus boxes, the node images
	/// from <see cref="LeftImageList"/>, selection (mouse and keyboard), expand and collapse,
	/// in-place editing (<see cref="BeginEdit"/>), item dragging, a context-menu request and
	/// scrolling (accelerated wheel, middle-button panning).
	/// </summary>
	public class TreeViewAdv : System.Windows.Forms.ScrollableControl, ISupportInitialize
	{
		private const int Indent = 19;
		private const int PlusMinusSize = 9;
		private const int LeftMargin = 3;
		private const int ImageGap = 3;

		private sealed class Row
		{
			public TreeNodeAdv Node;
			public int Level;
			public int Top;
			public int Height;
			public int TextLeft;
			public int TextWidth;
			public bool IsLastSibling;
		}

		private readonly TreeNodeAdvCollection nodes;
		private readonly List<Row> rows = new List<Row>();
		private readonly List<StyleNamePair> baseStylePairs = new List<StyleNamePair>();
		private readonly Label helpTextControl = new Label();
		private readonly Label toolTipControl = new Label();
		private TreeNodeAdv selectedNode;
		private TreeNodeAdv hotNode;
		private ImageList leftImageList;
		private BrushInfo selectedNodeBackground = new BrushInfo(SystemColors.Highlight);
		private bool showPlusMinus = true;
		private bool showLines = true;
		private bool fullRowSelect;
		private bool hotTracking;
		private bool layoutDirty = true;

		// in-place editing
		private TextBox editor;
		private TreeNodeAdv editingNode;
		private bool closingEditor;

		// mouse state
		private Point lastMousePosition;
		private Rectangle dragBox = Rectangle.Empty;
		private bool panning;
		private Point panOrigin;
		private Timer panTimer;
		private DateTime lastWheel = DateTime.MinValue;
		private int wheelBoost = 1;

		// drag highlight drawn for a TreeViewAdvDragHighlightTracker
		private TreeNodeAdv dragHighlightNode;
		private TreeViewDropPositions dragDropPosition;
		private bool dragShowSelection;

		/// <summary>
		/// Raised before a node expands; set Cancel to keep it collapsed.
		/// </summary>
		public event TreeViewAdvCancelableNodeEventHandler BeforeExpand;

		/// <summary>
		/// Raised before the editor opens on a node; set Cancel to keep it closed.
		/// </summary>
		public event TreeNodeAdvBeforeEditEventHandler BeforeEdit;

		/// <summary>
		/// Raised with the entered text before it is applied; handlers may refuse it.
		/// </summary>
		public event TreeNodeAdvCancelableEditEventHandler NodeEditorValidating;

		/// <summary>
		/// Raised after the entered text became the node's text.
		/// </summary>
		public event TreeNodeAdvEditEventHandler NodeEditorValidated;

		/// <summary>
		/// Raised when the user starts dragging the selected node; Item is a TreeNodeAdv[].
		/// </summary>
		public event ItemDragEventHandler ItemDrag;

		/// <summary>
		/// Raised after the selected node changed.
		/// </summary>
		public event EventHandler AfterSelect;

		/// <summary>
		/// Raised when the user asks for a context menu (right mouse button released, the
		/// Apps key or Shift+F10); the handler shows the menu.
		/// </summary>
		public event ShowContextMenuEventHandler ShowContextMenu;

		/// <summary>
		/// Creates an empty tree.
		/// </summary>
		public TreeViewAdv()
		{
			nodes = new TreeNodeAdvCollection(this);
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			AutoScroll = true;
			BackColor = SystemColors.Window;
			helpTextControl.Visible = false;
			toolTipControl.Visible = false;
		}

		#region Properties

		/// <summary>
		/// The top-level nodes.
		/// </summary>
		public TreeNodeAdvCollection Nodes
		{
			get { return nodes; }
		}

		/// <summary>
		/// The selected node, or null. Selecting a node expands its ancestors and scrolls it into
		/// view; AfterSelect is raised when the selection changes.
		/// </summary>
		public TreeNodeAdv SelectedNode
		{
			get { return selectedNode; }
			set
			{
				if (value != null && value.TreeView != this)
				{
					value = null;
				}
				if (selectedNode == value)
				{
					return;
				}
				selectedNode = value;
				if (value != null)
				{
					for (TreeNodeAdv ancestor = value.Parent; ancestor != null; ancestor = ancestor.Parent)
					{
						ancestor.Expand();
					}
					EnsureVisible(value);
				}
				Invalidate();
				if (AfterSelect != null)
				{
					AfterSelect(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The node on which the right mouse button was last pressed; the tree sets it on a right
		/// press and callers may clear it.
		/// </summary>
		public TreeNodeAdv RMouseDownNode { get; set; }

		/// <summary>
		/// The images shown left of the node texts (picked by TreeNodeAdv.LeftImageIndices).
		/// </summary>
		public ImageList LeftImageList
		{
			get { return leftImageList; }
			set
			{
				leftImageList = value;
				OnNodesChanged();
			}
		}

		/// <summary>
		/// Whether nodes with children show a plus/minus box that expands or collapses them.
		/// </summary>
		public bool ShowPlusMinus
		{
			get { return showPlusMinus; }
			set
			{
				showPlusMinus = value;
				OnNodesChanged();
			}
		}

		/// <summary>
		/// Whether dotted lines connect the nodes.
		/// </summary>
		public bool ShowLines
		{
			get { return showLines; }
			set
			{
				showLines = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Whether the selection highlight spans the whole row instead of the text only.
		/// </summary>
		public bool FullRowSelect
		{
			get { return fullRowSelect; }
			set
			{
				fullRowSelect = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Whether the middle mouse button pans the tree (press, move, release).
		/// </summary>
		public bool EnableIntelliMouse { get; set; }

		/// <summary>
		/// Whether the node under the mouse is drawn underlined in the hot-track color.
		/// </summary>
		public bool HotTracking
		{
			get { return hotTracking; }
			set
			{
				hotTracking = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The fill behind the selected node.
		/// </summary>
		public BrushInfo SelectedNodeBackground
		{
			get { return selectedNodeBackground; }
			set
			{
				selectedNodeBackground = value ?? new BrushInfo(SystemColors.Highlight);
				Invalidate();
			}
		}

		/// <summary>
		/// Which scrolling is sped up when the user keeps turning the wheel.
		/// </summary>
		public AccelerateScrollingBehavior AccelerateScrolling { get; set; }

		/// <summary>
		/// Named node styles.
		/// </summary>
		public List<StyleNamePair> BaseStylePairs
		{
			get { return baseStylePairs; }
		}

		/// <summary>
		/// The label that would show a node's help text; nodes here carry no help text, so it is
		/// never shown.
		/// </summary>
		public Label HelpTextControl
		{
			get { return helpTextControl; }
		}

		/// <summary>
		/// The label that would show a node's tooltip; nodes here carry no tooltip, so it is never
		/// shown.
		/// </summary>
		public Label ToolTipControl
		{
			get { return toolTipControl; }
		}

		/// <summary>
		/// Whether a node's text is being edited.
		/// </summary>
		public bool IsEditing
		{
			get { return editingNode != null; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// The node whose row is at a point (client coordinates), or null.
		/// </summary>
		public TreeNodeAdv PointToNode(Point point)
		{
			Row row = RowAt(point.Y);
			return row != null ? row.Node : null;
		}

		/// <summary>
		/// The node whose row is at a point (client coordinates), or null.
		/// </summary>
		public TreeNodeAdv GetNodeAtPoint(Point point)
		{
			return PointToNode(point);
		}

		/// <summary>
		/// The position of the last mouse event, in client coordinates.
		/// </summary>
		public Point LastMousePositionToClient()
		{
			return PointToClient(lastMousePosition);
		}

		/// <summary>
		/// Opens the editor on a node, unless a BeforeEdit handler cancels.
		/// </summary>
		public void BeginEdit(TreeNodeAdv node)
		{
			if (node == null || node.TreeView != this)
			{
				return;
			}
			if (IsEditing)
			{
				EndEdit(true);
			}
			TreeNodeAdvBeforeEditEventArgs args = new TreeNodeAdvBeforeEditEventArgs(node);
			if (BeforeEdit != null)
			{
				BeforeEdit(this, args);
			}
			if (args.Cancel)
			{
				return;
			}
			SelectedNode = node;
			EnsureLayout();
			Row row = FindRow(node);
			if (row == null)
			{
				return;
			}
			editingNode = node;
			editor = new TextBox();
			editor.BorderStyle = BorderStyle.FixedSingle;
			editor.Font = node.Font ?? Font;
			editor.Text = node.Text;
			int left = row.TextLeft + AutoScrollPosition.X;
			int width = Math.Max(row.TextWidth + 20, Math.Min(150, ClientSize.Width - left));
			editor.SetBounds(left, row.Top + AutoScrollPosition.Y, width, Math.Max(row.Height, editor.PreferredHeight));
			editor.KeyDown += OnEditorKeyDown;
			editor.LostFocus += OnEditorLostFocus;
			Controls.Add(editor);
			editor.Focus();
			editor.SelectAll();
		}

		/// <summary>
		/// Closes the editor without changing the node.
		/// </summary>
		public void CancelEditMode()
		{
			if (IsEditing)
			{
				CloseEditor();
			}
		}

		/// <summary>
		/// Starts a batch of changes; the rows keep showing the nodes meanwhile (a caller may never end it).
		/// </summary>
		public void BeginInit()
		{
		}

		/// <summary>
		/// Ends a batch of changes and lays out.
		/// </summary>
		public void EndInit()
		{
			OnNodesChanged();
		}

		#endregion

		#region Internal hooks (nodes, drag highlight tracker)

		/// <summary>
		/// A node or the node lists changed: lay out again and repaint.
		/// </summary>
		internal void OnNodesChanged()
		{
			layoutDirty = true;
			Invalidate();
		}

		/// <summary>
		/// A node left the tree: clear the references to it or to nodes below it.
		/// </summary>
		internal void OnNodeRemoved(TreeNodeAdv node)
		{
			if (editingNode != null && IsSelfOrDescendant(editingNode, node))
			{
				CancelEditMode();
			}
			if (hotNode != null && IsSelfOrDescendant(hotNode, node))
			{
				hotNode = null;
			}
			if (RMouseDownNode != null && IsSelfOrDescendant(RMouseDownNode, node))
			{
				RMouseDownNode = null;
			}
			if (dragHighlightNode != null && IsSelfOrDescendant(dragHighlightNode, node))
			{
				SetDragHighlight(null, TreeViewDropPositions.None, false);
			}
			if (selectedNode != null && selectedNode.TreeView != this)
			{
				SelectedNode = null;
			}
		}

		/// <summary>
		/// Raises BeforeExpand; false when a handler cancelled.
		/// </summary>
		internal bool RaiseBeforeExpand(TreeNodeAdv node)
		{
			TreeViewAdvCancelableNodeEventArgs args = new TreeViewAdvCancelableNodeEventArgs(node);
			if (BeforeExpand != null)
			{
				BeforeExpand(this, args);
			}
			return !args.Cancel;
		}

		/// <summary>
		/// The bounds of a node's row in client coordinates, or Rectangle.Empty if it is not shown.
		/// </summary>
		internal Rectangle GetNodeBounds(TreeNodeAdv node)
		{
			EnsureLayout();
			Row row = FindRow(node);
			if (row == null)
			{
				return Rectangle.Empty;
			}
			return new Rectangle(AutoScrollPosition.X, row.Top + AutoScrollPosition.Y, Math.Max(ClientSize.Width, AutoScrollMinSize.Width), row.Height);
		}

		/// <summary>
		/// Shows where a dragged item would drop.
		/// </summary>
		internal void SetDragHighlight(TreeNodeAdv node, TreeViewDropPositions position, bool showSelection)
		{
			if (dragHighlightNode == node && dragDropPosition == position && dragShowSelection == showSelection)
			{
				return;
			}
			dragHighlightNode = node;
			dragDropPosition = position;
			dragShowSelection = showSelection;
			Invalidate();
		}

		/// <summary>
		/// Scrolls up or down by one row when a point is near the top or bottom edge.
		/// </summary>
		internal void ScrollNearEdge(Point point)
		{
			int step = 0;
			if (point.Y < 12)
			{
				step = -16;
			}
			else if (point.Y > ClientSize.Height - 12)
			{
				step = 16;
			}
			if (step != 0)
			{
				ScrollBy(0, step);
			}
		}

		#endregion

		#region Layout

		private static bool IsSelfOrDescendant(TreeNodeAdv node, TreeNodeAdv ancestor)
		{
			for (TreeNodeAdv n = node; n != null; n = n.Parent)
			{
				if (n == ancestor)
				{
					return true;
				}
			}
			return false;
		}

		private void EnsureLayout()
		{
			if (!layoutDirty)
			{
				return;
			}
			layoutDirty = false;
			rows.Clear();
			int top = 0;
			int width = 0;
			AddRows(nodes, 0, ref top, ref width);
			Size minSize = new Size(width + 4, top);
			if (AutoScrollMinSize != minSize)
			{
				AutoScrollMinSize = minSize;
			}
		}

		private void AddRows(TreeNodeAdvCollection collection, int level, ref int top, ref int width)
		{
			if (level > 64)
			{
				return;
			}
			for (int i = 0; i < collection.Count; i++)
			{
				TreeNodeAdv node = collection[i];
				Row row = new Row { Node = node, Level = level, Top = top, Height = node.Height, IsLastSibling = i == collection.Count - 1 };
				int left = LeftMargin + level * Indent + (showPlusMinus ? Indent : 0);
				if (leftImageList != null)
				{
					left += node.LeftImageIndices.Length * (leftImageList.ImageSize.Width + ImageGap);
				}
				row.TextLeft = left;
				row.TextWidth = TextRenderer.MeasureText(node.Text, node.Font ?? Font, Size.Empty, TextFormatFlags.NoPadding).Width + 4;
				rows.Add(row);
				top += row.Height;
				width = Math.Max(width, row.TextLeft + row.TextWidth);
				if (node.Expanded && node.HasChildren)
				{
					AddRows(node.Nodes, level + 1, ref top, ref width);
				}
			}
		}

		private Row RowAt(int clientY)
		{
			EnsureLayout();
			int y = clientY - AutoScrollPosition.Y;
			foreach (Row row in rows)
			{
				if (y >= row.Top && y < row.Top + row.Height)
				{
					return row;
				}
			}
			return null;
		}

		private Row FindRow(TreeNodeAdv node)
		{
			foreach (Row row in rows)
			{
				if (row.Node == node)
				{
					return row;
				}
			}
			return null;
		}

		private int IndexOfRow(TreeNodeAdv node)
		{
			for (int i = 0; i < rows.Count; i++)
			{
				if (rows[i].Node == node)
				{
					return i;
				}
			}
			return -1;
		}

		private void EnsureVisible(TreeNodeAdv node)
		{
			EnsureLayout();
			Row row = FindRow(node);
			if (row == null)
			{
				return;
			}
			int scrollY = -AutoScrollPosition.Y;
			int newY = scrollY;
			if (row.Top < scrollY)
			{
				newY = row.Top;
			}
			else if (row.Top + row.Height > scrollY + ClientSize.Height)
			{
				newY = row.Top + row.Height - ClientSize.Height;
			}
			if (newY != scrollY)
			{
				AutoScrollPosition = new Point(-AutoScrollPosition.X, Math.Max(0, newY));
				Invalidate();
			}
		}

		private void ScrollBy(int dx, int dy)
		{
			AutoScrollPosition = new Point(Math.Max(0, -AutoScrollPosition.X + dx), Math.Max(0, -AutoScrollPosition.Y + dy));
			Invalidate();
		}

		private Rectangle GetPlusMinusBounds(Row row)
		{
			int x = LeftMargin + row.Level * Indent + (Indent - PlusMinusSize) / 2;
			int y = row.Top + (row.Height - PlusMinusSize) / 2;
			return new Rectangle(x, y, PlusMinusSize, PlusMinusSize);
		}

		#endregion

		#region Painting

		/// <summary>
		/// Draws the visible rows.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			EnsureLayout();
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			Point offset = AutoScrollPosition;
			int rowWidth = Math.Max(ClientSize.Width, AutoScrollMinSize.Width);
			foreach (Row row in rows)
			{
				int top = row.Top + offset.Y;
				if (top + row.Height < e.ClipRectangle.Top || top > e.ClipRectangle.Bottom)
				{
					continue;
				}
				DrawRow(g, row, offset, rowWidth);
			}
			base.OnPaint(e);
		}

		private void DrawRow(Graphics g, Row row, Point offset, int rowWidth)
		{
			TreeNodeAdv node = row.Node;
			int top = row.Top + offset.Y;
			Font font = node.Font ?? Font;
			Rectangle textBounds = new Rectangle(row.TextLeft + offset.X, top, row.TextWidth, row.Height);
			bool selected = node == selectedNode;
			bool dropOn = node == dragHighlightNode && dragDropPosition == TreeViewDropPositions.OnNode && dragShowSelection;

			if (selected || dropOn)
			{
				Rectangle highlight = fullRowSelect ? new Rectangle(offset.X, top, rowWidth, row.Height) : textBounds;
				if (selected)
				{
					selectedNodeBackground.Fill(g, highlight);
				}
				else
				{
					g.FillRectangle(SystemBrushes.Highlight, highlight);
				}
				if (Focused && selected)
				{
					ControlPaint.DrawFocusRectangle(g, highlight);
				}
			}

			if (showLines)
			{
				DrawLines(g, row, offset);
			}

			if (showPlusMinus && node.HasChildren)
			{
				Rectangle box = GetPlusMinusBounds(row);
				box.Offset(offset);
				g.FillRectangle(SystemBrushes.Window, box);
				g.DrawRectangle(SystemPens.ControlDark, box);
				int midY = box.Top + box.Height / 2;
				int midX = box.Left + box.Width / 2;
				g.DrawLine(SystemPens.ControlText, box.Left + 2, midY, box.Right - 2, midY);
				if (!node.Expanded)
				{
					g.DrawLine(SystemPens.ControlText, midX, box.Top + 2, midX, box.Bottom - 2);
				}
			}

			if (leftImageList != null)
			{
				int x = LeftMargin + row.Level * Indent + (showPlusMinus ? Indent : 0) + offset.X;
				Size imageSize = leftImageList.ImageSize;
				foreach (int index in node.LeftImageIndices)
				{
					if (index >= 0 && index < leftImageList.Images.Count)
					{
						leftImageList.Draw(g, x, top + (row.Height - imageSize.Height) / 2, index);
					}
					x += imageSize.Width + ImageGap;
				}
			}

			Color textColor = node.TextColor.IsEmpty ? ForeColor : node.TextColor;
			if (selected)
			{
				textColor = SystemColors.HighlightText;
			}
			else if (dropOn)
			{
				textColor = SystemColors.HighlightText;
			}
			else if (hotTracking && node == hotNode)
			{
				textColor = SystemColors.HotTrack;
			}
			if (hotTracking && node == hotNode)
			{
				using (Font hotFont = new Font(font, font.Style | FontStyle.Underline))
				{
					TextRenderer.DrawText(g, node.Text, hotFont, textBounds, textColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
				}
			}
			else
			{
				TextRenderer.DrawText(g, node.Text, font, textBounds, textColor, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
			}

			if (node == dragHighlightNode && (dragDropPosition == TreeViewDropPositions.AboveNode || dragDropPosition == TreeViewDropPositions.BelowNode))
			{
				int y = dragDropPosition == TreeViewDropPositions.AboveNode ? top : top + row.Height - 2;
				using (Pen pen = new Pen(SystemColors.HotTrack, 2))
				{
					g.DrawLine(pen, row.TextLeft + offset.X - 4, y + 1, Math.Max(row.TextLeft + row.TextWidth, ClientSize.Width - 4) + offset.X, y + 1);
				}
			}
		}

		private void DrawLines(Graphics g, Row row, Point offset)
		{
			using (Pen pen = new Pen(SystemColors.ControlDark))
			{
				pen.DashStyle = DashStyle.Dot;
				int top = row.Top + offset.Y;
				int midY = top + row.Height / 2;
				int shift = showPlusMinus ? 1 : 0;
				int x = LeftMargin + (row.Level + shift) * Indent - Indent / 2 + offset.X;
				if (row.Level + shift == 0)
				{
					return;
				}
				g.DrawLine(pen, x, top, x, row.IsLastSibling ? midY : top + row.Height);
				g.DrawLine(pen, x, midY, x + Indent / 2, midY);
				// vertical lines of the ancestors that have later siblings
				TreeNodeAdv ancestor = row.Node.Parent;
				int level = row.Level - 1;
				while (ancestor != null && level + shift > 0)
				{
					TreeNodeAdvCollection siblings = ancestor.OwnerCollection;
					if (siblings != null && siblings.IndexOf(ancestor) < siblings.Count - 1)
					{
						int ax = LeftMargin + (level + shift) * Indent - Indent / 2 + offset.X;
						g.DrawLine(pen, ax, top, ax, top + row.Height);
					}
					ancestor = ancestor.Parent;
					level--;
				}
			}
		}

		/// <summary>
		/// Repaints after scrolling.
		/// </summary>
		protected override void OnScroll(ScrollEventArgs se)
		{
			base.OnScroll(se);
			if (IsEditing)
			{
				CancelEditMode();
			}
			Invalidate();
		}

		/// <summary>
		/// Repaints the focus rectangle.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
		}

		/// <summary>
		/// Repaints the focus rectangle.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
		}

		/// <summary>
		/// Lays out again for the new font.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			OnNodesChanged();
		}

		#endregion

		#region Mouse

		/// <summary>
		/// Selects the node under the left button (or toggles it on its plus/minus box),
		/// remembers the node under the right button, starts panning on the middle button, then
		/// raises MouseDown.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			lastMousePosition = PointToScreen(e.Location);
			// an open editor stays open on a click in the tree; the caller's Click handler or
			// Enter/Esc ends it
			if (!Focused && !IsEditing)
			{
				Focus();
			}
			Row row = RowAt(e.Y);
			switch (e.Button)
			{
				case MouseButtons.Left:
					if (row != null)
					{
						Rectangle box = GetPlusMinusBounds(row);
						box.Offset(AutoScrollPosition);
						box.Inflate(3, 3);
						if (showPlusMinus && row.Node.HasChildren && box.Contains(e.Location))
						{
							Toggle(row.Node);
						}
						else
						{
							SelectedNode = row.Node;
							Size dragSize = SystemInformation.DragSize;
							dragBox = new Rectangle(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2, dragSize.Width, dragSize.Height);
						}
					}
					break;
				case MouseButtons.Right:
					RMouseDownNode = row != null ? row.Node : null;
					break;
				case MouseButtons.Middle:
					if (EnableIntelliMouse)
					{
						StartPanning(e.Location);
					}
					break;
			}
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Tracks the hot node, starts an item drag once the mouse moved far enough with the left
		/// button down, then raises MouseMove.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			lastMousePosition = PointToScreen(e.Location);
			if (hotTracking)
			{
				Row row = RowAt(e.Y);
				TreeNodeAdv node = row != null ? row.Node : null;
				if (node != hotNode)
				{
					hotNode = node;
					Invalidate();
				}
			}
			if (e.Button == MouseButtons.Left && !dragBox.IsEmpty && !dragBox.Contains(e.Location))
			{
				dragBox = Rectangle.Empty;
				if (selectedNode != null && ItemDrag != null)
				{
					ItemDrag(this, new ItemDragEventArgs(MouseButtons.Left, new TreeNodeAdv[] { selectedNode }));
				}
			}
			base.OnMouseMove(e);
		}

		/// <summary>
		/// Raises MouseUp; a released right button then raises ShowContextMenu.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			lastMousePosition = PointToScreen(e.Location);
			dragBox = Rectangle.Empty;
			if (e.Button == MouseButtons.Middle && panning)
			{
				StopPanning();
			}
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right)
			{
				RaiseShowContextMenu();
			}
		}

		/// <summary>
		/// Clears the hot node.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (hotNode != null)
			{
				hotNode = null;
				Invalidate();
			}
		}

		/// <summary>
		/// With plus/minus boxes shown, a double click on a node with children also expands or
		/// collapses it.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (showPlusMinus)
			{
				TreeNodeAdv node = PointToNode(LastMousePositionToClient());
				if (node != null && node.HasChildren)
				{
					Toggle(node);
				}
			}
		}

		/// <summary>
		/// Scrolls three rows per notch; with accelerated scrolling, notches that follow each
		/// other quickly scroll further (up to five times). Shift scrolls sideways.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			DateTime now = DateTime.Now;
			bool horizontal = (ModifierKeys & Keys.Shift) == Keys.Shift;
			bool accelerate = horizontal
				? AccelerateScrolling == AccelerateScrollingBehavior.VerticalAndHorizontal
				: true;
			wheelBoost = accelerate && (now - lastWheel).TotalMilliseconds < 120 ? Math.Min(5, wheelBoost + 1) : 1;
			lastWheel = now;
			int rowHeight = Math.Max(1, Font.Height + 4);
			int step = -e.Delta / 120 * 3 * rowHeight * wheelBoost;
			if (horizontal)
			{
				ScrollBy(step, 0);
			}
			else
			{
				ScrollBy(0, step);
			}
			if (e is HandledMouseEventArgs)
			{
				((HandledMouseEventArgs) e).Handled = true;
			}
		}

		private void StartPanning(Point origin)
		{
			panning = true;
			panOrigin = origin;
			Cursor = Cursors.SizeAll;
			if (panTimer == null)
			{
				panTimer = new Timer();
				panTimer.Interval = 30;
				panTimer.Tick += OnPanTimerTick;
			}
			panTimer.Start();
		}

		private void StopPanning()
		{
			panning = false;
			Cursor = Cursors.Default;
			if (panTimer != null)
			{
				panTimer.Stop();
			}
		}

		private void OnPanTimerTick(object sender, EventArgs e)
		{
			if (!panning || (MouseButtons & MouseButtons.Middle) == 0)
			{
				StopPanning();
				return;
			}
			Point current = PointToClient(MousePosition);
			int dx = (current.X - panOrigin.X) / 4;
			int dy = (current.Y - panOrigin.Y) / 4;
			if (dx != 0 || dy != 0)
			{
				ScrollBy(dx, dy);
			}
		}

		private void Toggle(TreeNodeAdv node)
		{
			if (node.Expanded)
			{
				node.Expanded = false;
			}
			else
			{
				node.Expand();
			}
		}

		private void RaiseShowContextMenu()
		{
			if (ShowContextMenu != null)
			{
				ShowContextMenu(this, new ShowContextMenuEventArgs());
			}
		}

		#endregion

		#region Keyboard

		/// <summary>
		/// The arrow and paging keys move the selection.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
				case Keys.Home:
				case Keys.End:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Raises KeyDown; unless a handler handled the key, moves the selection (arrows, Home,
		/// End, page keys), expands or collapses (Right, Left, +, -) or asks for the context menu
		/// (Apps key, Shift+F10).
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled)
			{
				return;
			}
			EnsureLayout();
			int index = selectedNode != null ? IndexOfRow(selectedNode) : -1;
			int pageRows = Math.Max(1, ClientSize.Height / Math.Max(1, Font.Height + 4));
			switch (e.KeyCode)
			{
				case Keys.Up:
					SelectRow(index < 0 ? 0 : index - 1);
					break;
				case Keys.Down:
					SelectRow(index + 1);
					break;
				case Keys.PageUp:
					SelectRow(Math.Max(0, index - pageRows));
					break;
				case Keys.PageDown:
					SelectRow(Math.Min(rows.Count - 1, index + pageRows));
					break;
				case Keys.Home:
					SelectRow(0);
					break;
				case Keys.End:
					SelectRow(rows.Count - 1);
					break;
				case Keys.Right:
				case Keys.Add:
					if (selectedNode != null && selectedNode.HasChildren)
					{
						if (!selectedNode.Expanded)
						{
							selectedNode.Expand();
						}
						else if (e.KeyCode == Keys.Right)
						{
							SelectedNode = selectedNode.Nodes[0];
						}
					}
					break;
				case Keys.Left:
				case Keys.Subtract:
					if (selectedNode != null)
					{
						if (selectedNode.Expanded)
						{
							selectedNode.Expanded = false;
						}
						else if (e.KeyCode == Keys.Left && selectedNode.Parent != null)
						{
							SelectedNode = selectedNode.Parent;
						}
					}
					break;
				case Keys.Apps:
					ContextMenuForSelection();
					break;
				case Keys.F10:
					if (e.Shift)
					{
						ContextMenuForSelection();
					}
					break;
			}
		}

		private void SelectRow(int index)
		{
			if (rows.Count == 0)
			{
				return;
			}
			index = Math.Max(0, Math.Min(rows.Count - 1, index));
			SelectedNode = rows[index].Node;
		}

		private void ContextMenuForSelection()
		{
			Rectangle bounds = selectedNode != null ? GetNodeBounds(selectedNode) : Rectangle.Empty;
			Point point = bounds.IsEmpty ? new Point(4, 4) : new Point(Math.Max(4, Math.Min(ClientSize.Width - 4, bounds.Left + 24)), bounds.Bottom);
			lastMousePosition = PointToScreen(point);
			RMouseDownNode = selectedNode;
			RaiseShowContextMenu();
		}

		#endregion

		#region Editing

		private void OnEditorKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				EndEdit(true);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				CancelEditMode();
			}
		}

		/// <summary>
		/// Focus leaving the editor for another control accepts the text; a click inside the tree
		/// leaves the editor open.
		/// </summary>
		private void OnEditorLostFocus(object sender, EventArgs e)
		{
			if (closingEditor || !IsEditing)
			{
				return;
			}
			if (MouseButtons != MouseButtons.None && ClientRectangle.Contains(PointToClient(MousePosition)))
			{
				return;
			}
			EndEdit(true);
		}

		/// <summary>
		/// Offers the entered text to NodeEditorValidating; applies it and raises
		/// NodeEditorValidated unless refused. A refusal with ContinueEditing keeps the editor open.
		/// </summary>
		private void EndEdit(bool accept)
		{
			if (!IsEditing || closingEditor)
			{
				return;
			}
			if (!accept)
			{
				CloseEditor();
				return;
			}
			TreeNodeAdv node = editingNode;
			string label = editor.Text;
			TreeNodeAdvCancelableEditEventArgs args = new TreeNodeAdvCancelableEditEventArgs(node, label);
			if (NodeEditorValidating != null)
			{
				NodeEditorValidating(this, args);
			}
			if (args.Cancel)
			{
				if (args.ContinueEditing && editor != null)
				{
					editor.Focus();
					editor.SelectAll();
				}
				else
				{
					CloseEditor();
				}
				return;
			}
			CloseEditor();
			node.Text = label;
			if (NodeEditorValidated != null)
			{
				NodeEditorValidated(this, new TreeNodeAdvEditEventArgs(node, label));
			}
		}

		private void CloseEditor()
		{
			if (editor == null)
			{
				editingNode = null;
				return;
			}
			closingEditor = true;
			try
			{
				TextBox closing = editor;
				editor = null;
				editingNode = null;
				closing.KeyDown -= OnEditorKeyDown;
				closing.LostFocus -= OnEditorLostFocus;
				Controls.Remove(closing);
				closing.Dispose();
				if (CanFocus)
				{
					Focus();
				}
			}
			finally
			{
				closingEditor = false;
			}
			Invalidate();
		}

		#endregion

		/// <summary>
		/// Releases the editor, the labels and the panning timer.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				CancelEditMode();
				if (panTimer != null)
				{
					panTimer.Dispose();
					panTimer = null;
				}
				helpTextControl.Dispose();
				toolTipControl.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
