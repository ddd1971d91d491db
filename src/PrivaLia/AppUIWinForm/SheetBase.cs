using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Application.Binders;
using PrivaLia.Security;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// A sheet: one page of a binder, shown on a sheet tab. Right-clicking anywhere on it, except on a text
	/// box or a control with a menu of its own, shows the sheet menu.
	/// </summary>
	public class SheetBase : UserControl
	{
		private long recordId;
		private PopupMenu sheetMenu;
		private AccessRights accessRights;
		private BinderController binderController;
		private bool showSheetTabOnlyWhenActive;

		/// <summary>
		/// Creates an empty sheet, of a size that shows controls filling it (a designed sheet sets its own).
		/// </summary>
		public SheetBase()
		{
			AutoScroll = true;
			Size = new Size(680, 380);
		}

		/// <summary>
		/// Record id of the sheet's specification.
		/// </summary>
		public long RecordId
		{
			get { return recordId; }
			set { recordId = value; }
		}

		/// <summary>
		/// The menu shown when the sheet is right-clicked.
		/// </summary>
		public PopupMenu SheetMenu
		{
			get { return sheetMenu; }
			set { sheetMenu = value; }
		}

		/// <summary>
		/// The current user's data rights on the sheet; without the right to modify, the bound
		/// controls are read only.
		/// </summary>
		public AccessRights AccessRights
		{
			get { return accessRights; }
			set
			{
				accessRights = value;
				ApplyAccessRights(this);
			}
		}

		/// <summary>
		/// The binder controller the sheet was given.
		/// </summary>
		public BinderController BinderController
		{
			get { return binderController; }
		}

		/// <summary>
		/// True when the sheet's tab is shown only while the sheet is the selected one.
		/// </summary>
		public bool ShowSheetTabOnlyWhenActive
		{
			get { return showSheetTabOnlyWhenActive; }
			protected set { showSheetTabOnlyWhenActive = value; }
		}

		/// <summary>
		/// Gives the sheet the binder controller.
		/// </summary>
		public virtual void InitializeBinderController(BinderController binderController)
		{
			this.binderController = binderController;
		}

		/// <summary>
		/// The innermost control of the sheet that has the focus, or null when none has.
		/// </summary>
		public Control GetFocusedControl()
		{
			Control control = ActiveControl;
			while (control is ContainerControl && ((ContainerControl)control).ActiveControl != null)
			{
				control = ((ContainerControl)control).ActiveControl;
			}
			return control;
		}

		/// <summary>
		/// The application's description of this sheet.
		/// </summary>
		public virtual CVSheet CreateCVSheet()
		{
			CVSheet cvSheet = new CVSheet();
			cvSheet.RecordId = recordId;
			cvSheet.Name = Name;
			cvSheet.ObjectName = Name;
			cvSheet.ClassName = GetType().FullName;
			return cvSheet;
		}

		/// <summary>
		/// Called once the binder tab holding the sheet has been laid out.
		/// </summary>
		public virtual void OnLayoutComplete()
		{
			PerformLayout();
		}

		/// <summary>
		/// Width of the sheet's content: the right edge of its rightmost control.
		/// </summary>
		public int ColWidthOnHorizontalAlignment
		{
			get
			{
				int width = 0;
				foreach (Control control in Controls)
				{
					width = Math.Max(width, control.Right);
				}
				return width;
			}
		}

		/// <summary>
		/// Height of the sheet's content: the bottom edge of its lowest control.
		/// </summary>
		public int GetTaskBarBoxChildrenHeight()
		{
			int height = 0;
			foreach (Control control in Controls)
			{
				height = Math.Max(height, control.Bottom);
			}
			return height;
		}

		/// <summary>
		/// Attaches the right-click handler to controls added to the sheet.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			AttachMouseHandler(e.Control);
			ApplyAccessRights(e.Control);
		}

		/// <summary>
		/// Shows the sheet menu on a right click on the sheet itself.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Right)
			{
				ShowSheetMenu(this, e.Location);
			}
		}

		private void AttachMouseHandler(Control control)
		{
			control.MouseUp += OnChildMouseUp;
			control.ControlAdded += OnChildControlAdded;
			foreach (Control child in control.Controls)
			{
				AttachMouseHandler(child);
			}
		}

		private void OnChildControlAdded(object sender, ControlEventArgs e)
		{
			AttachMouseHandler(e.Control);
			ApplyAccessRights(e.Control);
		}

		private void OnChildMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && !(sender is TextBoxBase) && ((Control)sender).ContextMenuStrip == null)
			{
				ShowSheetMenu((Control)sender, e.Location);
			}
		}

		private void ShowSheetMenu(Control control, Point location)
		{
			if (sheetMenu != null)
			{
				sheetMenu.Show(control, location);
			}
		}

		private void ApplyAccessRights(Control control)
		{
			if (accessRights == null)
			{
				return;
			}
			bool canModify = accessRights.CanModify;
			if (control is IBindable)
			{
				if (control is TextBoxBase)
				{
					((TextBoxBase)control).ReadOnly = !canModify;
				}
				else
				{
					control.Enabled = canModify;
				}
			}
			foreach (Control child in control.Controls)
			{
				ApplyAccessRights(child);
			}
		}
	}
}
