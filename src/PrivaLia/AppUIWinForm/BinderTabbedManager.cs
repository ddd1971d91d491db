using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrivaLia.AppUICommon.Controllers;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppUIWinForm
{
	/// <summary>
	/// Shows binder windows (BinderPanel, DashboardPanel) as tabs of an MDI container and finds
	/// them by binder record id.
	/// </summary>
	public class BinderTabbedManager : TabbedGroupedMDIManager
	{
		private const long DashboardRecordId = BinderController.DashboardBinderId;

		/// <summary>
		/// The window of the binder (a BinderPanel, or the DashboardPanel for the dashboard binder),
		/// or null when the binder has no tab.
		/// </summary>
		public Form GetBinderPanelAsForm(long recordId)
		{
			foreach (Form form in GetBinderForms())
			{
				BinderPanel binderPanel = form as BinderPanel;
				if (binderPanel != null && binderPanel.Binder.RecordId == recordId)
				{
					return binderPanel;
				}
				if (form is DashboardPanel && recordId == DashboardRecordId)
				{
					return form;
				}
			}
			return null;
		}

		/// <summary>
		/// The binder window of the binder, or null.
		/// </summary>
		public BinderPanel GetBinderPanel(long recordId)
		{
			return GetBinderPanelAsForm(recordId) as BinderPanel;
		}

		/// <summary>
		/// True when the binder has a tab.
		/// </summary>
		public bool ContainsBinderTab(long recordId)
		{
			return GetBinderPanelAsForm(recordId) != null;
		}

		/// <summary>
		/// The binder window beside the binder's in its tab group (the next one, else the previous
		/// one), or null.
		/// </summary>
		public BinderPanel GetAdjacentBinderPanel(long recordId)
		{
			foreach (TabbedGroup tabbedGroup in TabbedGroups)
			{
				Form[] forms = tabbedGroup.MdiChildren;
				for (int i = 0; i < forms.Length; i++)
				{
					BinderPanel binderPanel = forms[i] as BinderPanel;
					if (binderPanel == null || binderPanel.Binder.RecordId != recordId)
					{
						continue;
					}
					for (int j = i + 1; j < forms.Length; j++)
					{
						if (forms[j] is BinderPanel)
						{
							return (BinderPanel)forms[j];
						}
					}
					for (int j = i - 1; j >= 0; j--)
					{
						if (forms[j] is BinderPanel)
						{
							return (BinderPanel)forms[j];
						}
					}
					return null;
				}
			}
			return null;
		}

		/// <summary>
		/// True when the sheet is the selected sheet of one of the binder windows.
		/// </summary>
		public bool IsActiveSheetInBinder(SheetBase sheet)
		{
			if (sheet == null)
			{
				return false;
			}
			foreach (Form form in GetBinderForms())
			{
				BinderPanel binderPanel = form as BinderPanel;
				if (binderPanel != null && binderPanel.CurrentSheet == sheet)
				{
					return true;
				}
			}
			return false;
		}

		private List<Form> GetBinderForms()
		{
			List<Form> forms = new List<Form>();
			foreach (TabbedGroup tabbedGroup in TabbedGroups)
			{
				forms.AddRange(tabbedGroup.MdiChildren);
			}
			return forms;
		}
	}
}
