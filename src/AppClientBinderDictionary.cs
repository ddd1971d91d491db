using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using PrivaLia.AppUIWinForm;
using PrivaLia.AppUICommon.Application.Binders;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.Application;
using PrivaLia.Application.Binders;
using PrivaLia.AppUIWinForm.UserAdministration;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUIWinForm.Mapping;
using PrivaLia.AppUICommon.Mapping;
using PrivaLia.Application.Reports;
using PrivaLia.AppUIWinForm.Reports;

namespace PrivaLia.AppClient
{	
	/// <summary>
	/// This object is really a holder of global binders which is common between 
	/// different views and sections of the application.  Currently this also 
	/// contains code for loading binders (which is not appropriate).
	/// </summary>
	public class AppClientBinderDictionary : ListDictionary
	{
		/// <summary>
		/// True if at least one loaded binder is still displayed in the view.
		/// </summary>
		public bool HasDisplayedBinders()
		{
			foreach (Binder binder in this.Values)
			{
				if (binder.DisplayedInView)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the binder containing the specified sheet
		/// </summary>
		/// <param name="sheet"></param>
		/// <returns></returns>
		public Binder GetBinderForSheet(SheetBase sheet)
		{
			// Values are type-checked here, while HasDisplayedBinders casts every value and would
			// throw on a non-Binder.
			foreach (object o in this.Values)
			{
				if (o is Binder)
				{
					Binder b = (Binder)o;
					if (b.Sheets.Contains(sheet))
					{
						return b;
					}
				}
			}

			// Not found...
			return null;
		}

		#region Loading Binders/Sheets 

		/// <summary>
		/// Loads the tabs for User Administration
		/// </summary>
		/// <param name="currentBinder"></param>
		/// <returns></returns>
		public Binder LoadUserAdminBinder(CVBinder currentBinder)
		{
			Binder binder = new Binder(currentBinder, PrivaLiaAppClient.UISettings);
			
			// Each administration sheet is added only if the user can read its own negative rights
			// id, -5 to -9. A binder with no readable sheet is still returned and registered
			// empty.
			if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(-5L).CanRead)
			{
				AppConfigSheet sheet = new AppConfigSheet(currentBinder,
					PrivaLiaAppClient.AppClientBinderController,
					PrivaLiaAppClient.AppClientRulesEngineController);

				sheet.InitializeDataController(PrivaLiaAppClient.AppClientDataController);
				binder.Sheets.Add(sheet);
			}

			if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(-6L).CanRead)
			{
				LetterConfigSheet sheet = new LetterConfigSheet(currentBinder,
					PrivaLiaAppClient.AppClientBinderController,
					PrivaLiaAppClient.AppClientRulesEngineController);
				
				sheet.InitializeDataController(PrivaLiaAppClient.AppClientDataController);
				binder.Sheets.Add(sheet);
			}

			if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(-7L).CanRead)
			{
				HolidayConfigSheet sheet = new HolidayConfigSheet(currentBinder,
					PrivaLiaAppClient.AppClientBinderController,
					PrivaLiaAppClient.AppClientRulesEngineController);
				
				sheet.InitializeDataController(PrivaLiaAppClient.AppClientDataController);
				binder.Sheets.Add(sheet);
			}

			if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(-8L).CanRead)
			{
				AttributeConfigSheet sheet = new AttributeConfigSheet(PrivaLiaAppClient.AppClientSchemaController, PrivaLiaAppClient.AppClientBinderController, PrivaLiaAppClient.AppClientDataController);
				binder.Sheets.Add(sheet);
			}

			if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(-9L).CanRead)
			{
				ResourceGroupConfigSheet sheet = new ResourceGroupConfigSheet(PrivaLiaAppClient.AppClientSecurityController, PrivaLiaAppClient.AppClientBinderController, PrivaLiaAppClient.AppClientDataController);
				binder.Sheets.Add(sheet);
			}

			return binder;
		}

		/// <summary>
		/// Load the Rules Admin Binder
		/// </summary>
		/// <param name="currentBinder"></param>
		public Binder LoadRulesBinder(CVBinder currentBinder)
		{
			Binder binder = new Binder(currentBinder, PrivaLiaAppClient.UISettings);

			if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(AppRights.RulesAdminSheetCategory).CanRead)
			{
				RulesAdminSheet sheet = new RulesAdminSheet(PrivaLiaAppClient.AppClientBinderController, PrivaLiaAppClient.AppClientRulesEngineController);
				binder.Sheets.AddRange(new SheetBase[]{sheet});
			}

			return binder;
		}


		/// <summary>
		/// Loads the binders from the AppConfig object, or uses defaults if AppConfig is not available
		/// </summary>
		public void LoadBinder(CVBinder currentBinder)
		{
			// Binders are cached by record id; a second load of the same id does nothing. -2 and
			// -3 are reserved for the user-admin and rules binders.
			long newBinderId = currentBinder.RecordId;

			//Check to see if the binder is new
			if (!Contains(newBinderId) )
			{
				Binder binder;

				if(newBinderId == BinderController.UserAdminBinderId)
				{
					binder = LoadUserAdminBinder(currentBinder);
				}
				else if(newBinderId == BinderController.RulesBinderId)
				{
					binder = LoadRulesBinder(currentBinder);
				}
				else
				{
					binder = new Binder(currentBinder, PrivaLiaAppClient.UISettings);

					// check to see if this is a map binder
					MapBinder mapB					= currentBinder as MapBinder;
					DesktopReportBinder reportBinder = currentBinder as DesktopReportBinder;

					// determine what sheets can go into this binder
					BinderSetting bSetting = null;

					//  these binders are special cases that are not controlled by the 
					//  binderSetting object
					if (mapB == null && reportBinder == null)
					{
						bSetting = PrivaLiaAppClient.UISettings.GetBinderSetting(binder.RecordId);

						if (bSetting == null)
						{
							// A missing setting is created only for users who can read this
							// binder. If creation fails, bSetting stays null and no ordinary
							// sheets are added.
							if (CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(newBinderId).CanRead)
							{
								if (PrivaLiaAppClient.UISettings.CreateBinderSetting(newBinderId,
									currentBinder.ClassName,
									currentBinder.GetSheetClassNames(),
									currentBinder.SuggestedStartMode,
									currentBinder.SuggestedSheetName))
								{
									bSetting = PrivaLiaAppClient.UISettings.GetBinderSetting(binder.RecordId);
								}
							}
						}
					}
					
					foreach (CVSheet sheetData in currentBinder.SheetList)
					{
						if (mapB != null)	// need to special case Map Sheets
						{
							MapSheet sheet = new MapSheet();
							sheet.Name = sheetData.Name;
							sheet.MapReference = mapB.MapReference;
							sheet.BinderClassName = currentBinder.ClassName;
							sheet.BinderDisplayName = currentBinder.Name;
							sheet.SheetContext.SheetName = sheetData.ObjectName;
							sheet.SheetContext.BinderName = currentBinder.ObjectName;
							sheet.InitializeBinderController(PrivaLiaAppClient.AppClientBinderController);
							sheet.InitializeRulesEngineController(PrivaLiaAppClient.AppClientRulesEngineController);
							sheet.InitializeDataController(PrivaLiaAppClient.AppClientDataController);
							binder.Sheets.Add(sheet);
						}
						else if (reportBinder != null)	// need to special case Report Sheets
						{
							// get the report sheet
							SSRSReportSheet reportSheet = new SSRSReportSheet();
							reportSheet.Name = sheetData.Name;
							reportSheet.ReportSpecification = reportBinder.ReportSpec;
							reportSheet.BinderClassName = currentBinder.ClassName;
							reportSheet.ReportType = reportBinder.ReportSpec.ReportType;
							reportSheet.BinderDisplayName = currentBinder.Name;

							// setup controllers
							reportSheet.InitializeBinderController(PrivaLiaAppClient.AppClientBinderController);
							reportSheet.InitializeRulesEngineController(PrivaLiaAppClient.AppClientRulesEngineController);
							reportSheet.InitializeDataController(PrivaLiaAppClient.AppClientDataController);
							binder.Sheets.Add(reportSheet);
						}
						else if (bSetting != null)
						{
							// ShowAllApplicationItems overrides the per-binder list of allowed
							// sheet classes.
							if (PrivaLiaAppClient.UISettings.ShowAllApplicationItems ||
								bSetting.ContainsSheet(sheetData.ClassName))
							{
								Sheet sheet = null;
								
								if (sheetData.IsReport)	// we need a ReportSheet
								{
									CVReport report = BindersAssemblyManager.GetReport(sheetData.ClassName);

									// Reports that cannot be resolved are skipped without error.
									if (report != null)
									{
										ReportSheet reportActionsSheet = new ReportSheet();

										// set context and other members
										reportActionsSheet.Name = report.Name;
										reportActionsSheet.Report = report;
										reportActionsSheet.RecordId = report.RecordId;
										reportActionsSheet.SheetName = sheetData.ObjectName;
										reportActionsSheet.BinderName = currentBinder.ObjectName;
										reportActionsSheet.Category = report.SheetCategory;

										sheet = reportActionsSheet;
									}
								}
								else
								{
									sheet = BindersAssemblyManager.GetSheet(sheetData.ClassName);

									// Searches are set up for every resolved sheet except SSRS
									// report sheets.
									if ((sheet != null) && (sheet.GetType() != typeof(SSRSReportSheet)))
									{
										sheet.InitializeSearches(PrivaLiaAppClient.GetNavItems());
									}
								}

								if (sheet != null)
								{
									sheet.BinderClassName = currentBinder.ClassName;
									sheet.BinderDisplayName = currentBinder.Name;
									sheet.SheetContext.SheetName = sheetData.ObjectName;
									sheet.SheetContext.BinderName = currentBinder.ObjectName;
									sheet.SheetContext.SheetCategory = sheet.Category;
									sheet.SetMainFormFocusEvent += new EventHandler(PrivaLiaAppClient.MainForm.OnSetMainFormFocus);
									sheet.InitializeBinderController(PrivaLiaAppClient.AppClientBinderController);
									sheet.InitializeRulesEngineController(PrivaLiaAppClient.AppClientRulesEngineController);
									sheet.InitializeDocumentManagementController(PrivaLiaAppClient.AppClientDocumentManagementController);
									sheet.InitializeDataController(PrivaLiaAppClient.AppClientDataController);
									binder.AddSheet(sheet);
								}
							}
						}
					}
				}
			
				// Now register the new binder
				this.Add(newBinderId, binder);
			}
		}
		#endregion

		/// <summary>
		/// Unloads a binder
		/// </summary>
		/// <param name="recordId"></param>
		/// <returns></returns>
		public bool UnloadBinder(long recordId)
		{
			Binder binder;

			binder = this[recordId] as Binder;
			if (binder != null)
			{
				// The binder can veto the close; it then stays loaded and false is returned. An
				// unknown id counts as unloaded.
				if (binder.OnClose())
				{
					binder.Sheets.Clear();
					Remove(recordId);
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Hides a binder from the view
		/// </summary>
		/// <param name="recordId"></param>
		public void HideBinder(long recordId)
		{
			Binder binder;

			binder = this[recordId] as Binder;
			if (binder != null)
			{
				binder.DisplayedInView = false;
			}
		}
		
		/// <summary>
		/// Copies the sheets of the dictionary's binders to a one-dimensional array, starting at the specified index in the array.
		/// </summary>
		/// <param name="sheetArray"></param>
		/// <param name="index"></param>
		public void CopyTo(Sheet[] sheetArray, int index)
		{
			// The dictionary's values are binders; the array must be large enough to hold their
			// sheets from index on.
			foreach (Binder binder in this.Values)
			{
				foreach (Sheet sheet in binder.Sheets)
				{
					sheetArray[index++] = sheet;
				}
			}
		}
	}
}
