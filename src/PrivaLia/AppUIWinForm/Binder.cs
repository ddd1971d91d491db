using System;
using System.Collections.Generic;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppUICommon.Application.Binders;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// A loaded binder: its application description and the sheet instances shown on its tabs.
	/// </summary>
	public class Binder
	{
		private readonly CVBinder cvBinder;
		private readonly List<SheetBase> sheets = new List<SheetBase>();
		private bool displayedInView;

		/// <summary>
		/// Creates the binder of the description, for the user's settings.
		/// </summary>
		public Binder(CVBinder cvBinder, UISettings uiSettings)
		{
			if (cvBinder == null)
			{
				throw new ArgumentNullException("cvBinder");
			}
			this.cvBinder = cvBinder;
		}

		/// <summary>
		/// The binder's application description.
		/// </summary>
		public CVBinder CVBinder
		{
			get { return cvBinder; }
		}

		/// <summary>
		/// The binder's record id.
		/// </summary>
		public long RecordId
		{
			get { return cvBinder.RecordId; }
		}

		/// <summary>
		/// True while the binder is shown in a binder window.
		/// </summary>
		public bool DisplayedInView
		{
			get { return displayedInView; }
			set { displayedInView = value; }
		}

		/// <summary>
		/// The binder's sheets, in tab order.
		/// </summary>
		public List<SheetBase> Sheets
		{
			get { return sheets; }
		}

		/// <summary>
		/// Adds a sheet after the others.
		/// </summary>
		public void AddSheet(Sheet sheet)
		{
			if (sheet == null)
			{
				throw new ArgumentNullException("sheet");
			}
			if (!sheets.Contains(sheet))
			{
				sheets.Add(sheet);
			}
		}

		/// <summary>
		/// The sheet of the class name (full or short) or of the display name, or null.
		/// </summary>
		public SheetBase GetSheet(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			foreach (SheetBase sheet in sheets)
			{
				if (string.Equals(sheet.GetType().FullName, name, StringComparison.OrdinalIgnoreCase) ||
					string.Equals(sheet.GetType().Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return sheet;
				}
			}
			foreach (SheetBase sheet in sheets)
			{
				if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return sheet;
				}
			}
			return null;
		}

		/// <summary>
		/// Called before the binder is unloaded: disposes its sheets that are not shown any more.
		/// Returns true when the binder may close.
		/// </summary>
		public bool OnClose()
		{
			foreach (SheetBase sheet in sheets)
			{
				if (sheet.Parent == null && !sheet.IsDisposed)
				{
					sheet.Dispose();
				}
			}
			displayedInView = false;
			return true;
		}
	}
}
