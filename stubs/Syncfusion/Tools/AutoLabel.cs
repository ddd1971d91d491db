// Stand-in for Syncfusion.Windows.Forms.Tools.AutoLabel, a third-party type that can't be had here: only the members the client and the framework call.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>
	/// A label that keeps itself beside its <see cref="LabeledControl"/>: it moves when the control
	/// moves or resizes and hides when the control hides.
	/// </summary>
	public class AutoLabel : System.Windows.Forms.Label
	{
		private const int Gap = 4;

		private Control labeledControl;
		private AutoLabelPosition position = AutoLabelPosition.Left;

		/// <summary>
		/// Creates a label that is not yet attached to a control.
		/// </summary>
		public AutoLabel()
		{
			TextAlign = ContentAlignment.MiddleRight;
		}

		/// <summary>
		/// The control this label describes and follows.
		/// </summary>
		public Control LabeledControl
		{
			get { return labeledControl; }
			set
			{
				if (labeledControl == value)
				{
					return;
				}
				if (labeledControl != null)
				{
					labeledControl.LocationChanged -= OnLabeledControlChanged;
					labeledControl.SizeChanged -= OnLabeledControlChanged;
					labeledControl.VisibleChanged -= OnLabeledControlChanged;
					labeledControl.ParentChanged -= OnLabeledControlChanged;
				}
				labeledControl = value;
				if (labeledControl != null)
				{
					labeledControl.LocationChanged += OnLabeledControlChanged;
					labeledControl.SizeChanged += OnLabeledControlChanged;
					labeledControl.VisibleChanged += OnLabeledControlChanged;
					labeledControl.ParentChanged += OnLabeledControlChanged;
				}
				FollowLabeledControl();
			}
		}

		/// <summary>
		/// Where the label sits relative to the control.
		/// </summary>
		public AutoLabelPosition Position
		{
			get { return position; }
			set
			{
				position = value;
				FollowLabeledControl();
			}
		}

		/// <summary>
		/// Width the label needs, including the gap to its control; used by layouts that place the
		/// control and leave room for its label.
		/// </summary>
		internal int SpaceNeeded
		{
			get { return Width + Gap; }
		}

		private void OnLabeledControlChanged(object sender, EventArgs e)
		{
			FollowLabeledControl();
		}

		/// <summary>
		/// Puts the label beside its control again after it was resized.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			FollowLabeledControl();
		}

		/// <summary>
		/// Puts the label beside its control when it is added to a parent.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			FollowLabeledControl();
		}

		private void FollowLabeledControl()
		{
			if (labeledControl == null)
			{
				return;
			}
			Point controlLocation = labeledControl.Location;
			if (Parent != null && labeledControl.Parent != null && labeledControl.Parent != Parent)
			{
				controlLocation = Parent.PointToClient(labeledControl.Parent.PointToScreen(controlLocation));
			}
			switch (position)
			{
				case AutoLabelPosition.Left:
					Location = new Point(controlLocation.X - Gap - Width,
						controlLocation.Y + (labeledControl.Height - Height) / 2);
					break;
			}
			if (labeledControl.Parent != null)
			{
				Visible = labeledControl.Visible;
			}
		}

		/// <summary>
		/// Stops following the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				LabeledControl = null;
			}
			base.Dispose(disposing);
		}
	}
}
