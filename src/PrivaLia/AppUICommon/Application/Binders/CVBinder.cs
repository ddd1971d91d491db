using PrivaLia.Application;
using PrivaLia.Application.Binders;
using PrivaLia.AppSpec.Settings;
using PrivaLia.AppUIWinForm;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace PrivaLia.AppUICommon.Application.Binders
{
	/// <summary>
	/// A binder of the application catalog: a named set of sheets opened together.
	/// </summary>
	public class CVBinder : CVApplicationItem
	{
		private readonly List<CVSheet> sheetList = new List<CVSheet>();

		/// <summary>
		/// An empty binder.
		/// </summary>
		public CVBinder()
		{
		}

		/// <summary>
		/// A binder with the given record id, name and class name.
		/// </summary>
		public CVBinder(long recordId, string name, string className)
		{
			RecordId = recordId;
			Name = name;
			ClassName = className;
		}

		/// <summary>
		/// The binder's sheets.
		/// </summary>
		public List<CVSheet> SheetList
		{
			get { return sheetList; }
		}

		/// <summary>
		/// What the binder is for (shown in the help panel).
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The icon shown for the binder (its name keys AppUICommonUtil.GetIcon).
		/// </summary>
		public ApplicationIcon ApplicationIcon { get; set; }

		/// <summary>
		/// Size and place of the binder's window when it is opened in a window of its own (800 by 600
		/// at 100,100 until a saved layout gives others).
		/// </summary>
		public FormProperties FormProperties { get; set; } = new FormProperties(new System.Drawing.Size(800, 600), new System.Drawing.Point(100, 100), System.Windows.Forms.FormWindowState.Normal);

		/// <summary>
		/// How the binder suggests to be opened.
		/// </summary>
		public BinderStartMode SuggestedStartMode { get; set; }

		/// <summary>
		/// The sheet the binder suggests to show first.
		/// </summary>
		public string SuggestedSheetName { get; set; }

		/// <summary>
		/// The class names of the binder's sheets.
		/// </summary>
		public StringCollection GetSheetClassNames()
		{
			StringCollection names = new StringCollection();
			foreach (CVSheet sheet in sheetList)
			{
				names.Add(sheet.ClassName);
			}
			return names;
		}

		/// <summary>
		/// Whether the current user may read the binder.
		/// </summary>
		public bool CanView()
		{
			return PrivaLia.AppEngine.Runtime.CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(RecordId).CanRead;
		}
	}
}
