// Stand-in for Syncfusion.Windows.Forms.Grid.GridControlBase, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	/// <summary>
	/// A grid control showing its model's cells, header row and header column included.
	/// </summary>
	public class GridControlBase : Control
	{
		private readonly GridModel model;

		/// <summary>
		/// A grid with an empty model.
		/// </summary>
		public GridControlBase()
		{
			model = new GridModel();
			BackColor = SystemColors.Window;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		/// <summary>
		/// The grid's data.
		/// </summary>
		public GridModel Model
		{
			get { return model; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			GridPainter.DrawRows(e.Graphics, model, ClientRectangle, 1, Font);
		}
	}
}
