using System;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppUICommon;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// MDI child window showing one binder: a tab for each of its sheets.
	/// </summary>
	public class BinderPanel : Form
	{
		private readonly Binder binder;
		private readonly TabControlAdv tabControl;

		/// <summary>
		/// Creates the window of the binder (the sheet tabs are inserted afterwards).
		/// </summary>
		public BinderPanel(Binder binder)
		{
			if (binder == null)
			{
				throw new ArgumentNullException("binder");
			}
			this.binder = binder;
			Text = binder.CVBinder.Name;
			Icon icon = AppUICommonUtil.GetIcon(binder.CVBinder.ApplicationIcon.ToString());
			if (icon != null)
			{
				Icon = icon;
			}
			ShowInTaskbar = false;
			tabControl = new TabControlAdv();
			tabControl.Dock = DockStyle.Fill;
			tabControl.ImageList = AppUICommonUtil.GetSmallBinderItemImageList();
			Controls.Add(tabControl);
		}

		/// <summary>
		/// The binder shown.
		/// </summary>
		public Binder Binder
		{
			get { return binder; }
		}

		/// <summary>
		/// The tab control holding the sheet tabs.
		/// </summary>
		public TabControlAdv TabControl
		{
			get { return tabControl; }
		}

		/// <summary>
		/// The sheet of the selected tab, or null.
		/// </summary>
		public SheetBase CurrentSheet
		{
			get
			{
				SheetTabPage page = tabControl.SelectedTab as SheetTabPage;
				return page != null ? page.Sheet : null;
			}
		}

		/// <summary>
		/// Index of the selected sheet tab (-1 when none).
		/// </summary>
		public int SelectedIndex
		{
			get { return tabControl.SelectedIndex; }
		}

		/// <summary>
		/// Adds a sheet tab after the others.
		/// </summary>
		public void InsertSheetPanel(SheetTabPage sheetPanel)
		{
			tabControl.TabPages.Add(sheetPanel);
		}

		/// <summary>
		/// Selects the tab.
		/// </summary>
		public void SelectSheetByPanel(SheetTabPage sheetPanel)
		{
			tabControl.SelectedTab = sheetPanel;
		}

		/// <summary>
		/// Selects the tab of the sheet with the display name.
		/// </summary>
		public void SelectSheetByName(string name)
		{
			SheetTabPage page = FindPage(name, false);
			if (page != null)
			{
				tabControl.SelectedTab = page;
			}
		}

		/// <summary>
		/// Selects the tab of the sheet class (or display name); returns it, or null when the
		/// binder has no such sheet.
		/// </summary>
		public SheetTabPage SelectSheet(string sheetClassName, bool loadInitialContext)
		{
			SheetTabPage page = FindPage(sheetClassName, true);
			if (page != null)
			{
				page.LoadInitialContext = loadInitialContext;
				tabControl.SelectedTab = page;
			}
			return page;
		}

		/// <summary>
		/// Selects the tab at the index (the first one when the index is out of range); returns it,
		/// or null when there are no tabs.
		/// </summary>
		public SheetTabPage SelectSheet(int index, bool loadInitialContext)
		{
			if (tabControl.TabPages.Count == 0)
			{
				return null;
			}
			if (index < 0 || index >= tabControl.TabPages.Count)
			{
				index = 0;
			}
			SheetTabPage page = tabControl.TabPages[index] as SheetTabPage;
			if (page != null)
			{
				page.LoadInitialContext = loadInitialContext;
			}
			tabControl.SelectedIndex = index;
			return page;
		}

		/// <summary>
		/// Removes the tab of the sheet with the display name, disposing the sheet (a neighbouring tab
		/// is selected in its place).
		/// </summary>
		public void CloseSheet(string name)
		{
			SheetTabPage page = FindPage(name, false);
			if (page != null)
			{
				int index = tabControl.TabPages.IndexOf(page);
				if (page == tabControl.SelectedTab && tabControl.TabPages.Count > 1)
				{
					// A neighbour is selected first: the tab control never keeps a removed selection.
					tabControl.SelectedIndex = index > 0 ? index - 1 : 1;
				}
				tabControl.TabPages.Remove(page);
				binder.Sheets.Remove(page.Sheet);
				page.Dispose();
			}
		}

		/// <summary>
		/// Lays the resized sheet tab out again.
		/// </summary>
		public void ResizeGroupEventHandler(object sender, System.EventArgs e)
		{
			Control control = sender as Control;
			if (control != null)
			{
				control.PerformLayout();
			}
		}

		/// <summary>
		/// Closing the window of a hidden binder (loaded, no longer displayed in view) raises no
		/// closing notice and takes its sheets out of the window, so that they outlive it.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (binder.DisplayedInView || binder.Sheets.Count == 0)
			{
				base.OnFormClosing(e);
				return;
			}
			foreach (SheetBase sheet in binder.Sheets)
			{
				if (sheet.Parent != null)
				{
					sheet.Parent.Controls.Remove(sheet);
				}
			}
		}

		private SheetTabPage FindPage(string name, bool matchClassName)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			foreach (TabPageAdv tabPage in tabControl.TabPages)
			{
				SheetTabPage page = tabPage as SheetTabPage;
				if (page == null || page.Sheet == null)
				{
					continue;
				}
				if (matchClassName && (string.Equals(page.Sheet.GetType().FullName, name, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(page.Sheet.GetType().Name, name, StringComparison.OrdinalIgnoreCase)))
				{
					return page;
				}
			}
			foreach (TabPageAdv tabPage in tabControl.TabPages)
			{
				SheetTabPage page = tabPage as SheetTabPage;
				if (page != null && page.Sheet != null && string.Equals(page.Sheet.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return page;
				}
			}
			return null;
		}
	}
}
