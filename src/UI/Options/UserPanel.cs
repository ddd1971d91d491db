/*
 * Builds the user options page as one options group. Its check boxes, combo boxes and button are
 * each bound to an action of the shared UserPrefsController, and the combos start from the current
 * UISettings values. The layout-state list depends on whether the Facilitys component is licensed.
 * Once the controls are built, DetermineState sets their state. It runs again each time the
 * controller raises UpdateUISettingsEvent with the Layout hint. The save-layout button re-checks
 * its own state whenever the layout combo's selection changes. The constructor subscribes to the
 * controller event, and Dispose removes that subscription.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using PrivaLia.Utility;
using PrivaLia.WinFormCore;

using PrivaLia.AppUICommon;
using PrivaLia.AppUIWinForm;

using PrivaLia.AppSpec;
using PrivaLia.AppUICommon.EventArgs;

using PrivaLia.AppEngine.Runtime;

namespace PrivaLia.AppClient.UI.Options
{
    /// <summary>
    /// This is the User actions options panel.    This panel is in the user options dialog.
    /// </summary>
    public class UserPanel : OptionsPanel
    {
        /// <summary>
        /// Checkbox indicating whether Simplified Mode in the document catalog tree should be shown
        /// </summary>
        AppClientCheckBox showSimplifiedCatalogChk; 

        /// <summary>
        /// Checkbox indicating how to override the behavior of double clicking on Catalog Document nodes
        /// </summary>
		AppClientCheckBox doubleClickApplicationItemChk;

        /// <summary>
        /// Checkbox indicating whether or not to show the binder name in the catalog
        /// </summary>
        AppClientCheckBox showBinderInCatalogChk; 

        /// <summary>
        /// Checkbox indicating Whether or not to display the technical help panel
        /// </summary>
        AppClientCheckBox showTechnicalHelpPanelChk;

        /// <summary>
        /// Checkbox indicating whether or not to Show docking manager help
        /// </summary>
        AppClientCheckBox showDockingManagerHelpChk;

        /// <summary>
        /// Toggle Show Connection State
        /// </summary>
        AppClientCheckBox toggleShowConnectionStateCheckbox;

        /// <summary>
        /// Toggle Connection
        /// </summary>
        AppClientCheckBox toggleConnectionCheckbox;

        /// <summary>
        /// Each combo box goes with its label as a pair of ref arguments in the InitializeComboBox
        /// calls below.
        /// </summary>
        Syncfusion.Windows.Forms.Tools.AutoLabel sheetTabLbl;
        AppClientComboBox sheetTabCombo;

        Syncfusion.Windows.Forms.Tools.AutoLabel binderModeLbl;
		AppClientComboBox binderModeCombo;

        Syncfusion.Windows.Forms.Tools.AutoLabel navModeLbl;
        AppClientComboBox navModeCombo;

        Syncfusion.Windows.Forms.Tools.AutoLabel layoutStateLbl;
        AppClientComboBox layoutStateCombo;

        /// <summary>
        /// Its state is re-checked each time the layout combo's selection changes.
        /// </summary>
        AppActionButton saveLayoutStateBtn;

        #region UserPanel constructor
        /// <summary>
        ///  constructor
        /// </summary>
        public UserPanel()
            : base("User Options")
        {
            InitEventListeners();

            InitializePanel();
        }
        #endregion

        #region InitEventListeners Method
        private void InitEventListeners()
        {
            // The controller holds a reference to this panel through the handler until Dispose
            // unsubscribes it.
            PrivaLiaAppClient.UserPrefsController.UpdateUISettingsEvent += OnUpdateUISettings;
        }

        /// <summary>
        /// Removing the handler stops the controller from calling into a disposed panel and from
        /// holding it alive through the event.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PrivaLiaAppClient.UserPrefsController.UpdateUISettingsEvent -= OnUpdateUISettings;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region InitializePanel and Parent Control Panel Event Handlers
        private void InitializePanel()
        {
            // Every control on this page goes into this single group.
            OptionsGroup appGrp = CreateOptionsGroup();

            appGrp.InitializeCheckBox(ref showSimplifiedCatalogChk,
                PrivaLiaAppClient.UserPrefsController.ShowSimplifiedCatalogModeAction);

            appGrp.InitializeCheckBox(ref doubleClickApplicationItemChk,
                PrivaLiaAppClient.UserPrefsController.ChangeDoubleClickOpenBinderAction);
            
           appGrp.InitializeCheckBox(ref showBinderInCatalogChk,
                PrivaLiaAppClient.UserPrefsController.ShowBinderNameInCatalogAction);
            
           appGrp.InitializeCheckBox(ref showTechnicalHelpPanelChk,
                PrivaLiaAppClient.UserPrefsController.ShowTechnicalHelpPanelAction);

            appGrp.InitializeCheckBox(ref showDockingManagerHelpChk, 
                PrivaLiaAppClient.UserPrefsController.ShowDockingManagerHelpAction);

            appGrp.InitializeCheckBox(ref toggleShowConnectionStateCheckbox,
                PrivaLiaAppClient.UserPrefsController.ToggleDisplayConnectedAction);
            
            appGrp.InitializeCheckBox(ref toggleConnectionCheckbox,
                PrivaLiaAppClient.UserPrefsController.ToggleConnectedAction);

            // Each of these combos gets a string key for its item names and the current UISettings
            // value, cast to int, as its starting choice.
            appGrp.InitializeComboBox(ref sheetTabCombo,
                ref sheetTabLbl,
                PrivaLiaAppClient.UserPrefsController.ChangeSheetTabAlignmentAction,
                "TabAlignmentStateNames",
                (int)PrivaLiaAppClient.UISettings.SheetTabAlignment);
            
            appGrp.InitializeComboBox(ref binderModeCombo,
                ref binderModeLbl,
                PrivaLiaAppClient.UserPrefsController.ChangeBinderManagementModeAction,
                "BinderModeStateNames",
                (int)PrivaLiaAppClient.UISettings.BinderManagementMode);

            appGrp.InitializeComboBox(ref navModeCombo,
                ref navModeLbl,
                PrivaLiaAppClient.UserPrefsController.ChangeNavigationManagementModeAction,
                "BinderModeStateNames",
                (int)PrivaLiaAppClient.UISettings.NavigationManagementMode);

            // The layout names are built here, not taken from a key, because the list depends on
            // the licence. The Now entry comes first only when Facilitys is licensed. That gives
            // six entries with the licence and five without, so every later entry moves down one
            // position when it is licensed.
            StringCollection names = new StringCollection();

            bool isFacilitysLicensed = CVEngine.Instance.LicenseManager.IsLicensed(PrivaLia.AppSpec.Settings.PrivaLiaComponent.Facilitys);

            if (isFacilitysLicensed)
            {
                names.Add(LayoutState.Now.GetDescription()); 
            } 

            names.Add(LayoutState.Global.GetDescription());
            names.Add(LayoutState.Workflow.GetDescription());
            names.Add(LayoutState.Facilitys.GetDescription());
            names.Add(LayoutState.Profile.GetDescription());
            names.Add(LayoutState.Explorer.GetDescription());
            
            appGrp.InitializeComboBox(ref layoutStateCombo,
                ref layoutStateLbl,
                PrivaLiaAppClient.UserPrefsController.ChangeLayoutStateAction,
                names);

           
            // When the saved state is Now but Facilitys is unlicensed, Now is missing from the
            // list, so selecting its description would match no item. Global is shown instead, and
            // the saved setting itself is not changed here.
            if (!isFacilitysLicensed && PrivaLiaAppClient.UISettings.LayoutState == LayoutState.Now)
            {
                layoutStateCombo.SelectedItem = LayoutState.Global.GetDescription();
            }
            else
            {
                layoutStateCombo.SelectedItem = PrivaLiaAppClient.UISettings.LayoutState.GetDescription();
            }
            
            // Hooked up only after the starting selection is set, so that step does not run the
            // handler while saveLayoutStateBtn is still waiting for its InitializeButton call
            // below.
            layoutStateCombo.SelectedIndexChanged += OnLayoutStateComboSelectedIndexChanged;

            appGrp.InitializeButton(ref saveLayoutStateBtn,
                PrivaLiaAppClient.UserPrefsController.SaveLayoutStateAction);

            // This runs last, after every control above has been through its initializer.
            DetermineState();
        }

        void OnLayoutStateComboSelectedIndexChanged(object sender, EventArgs e)
        {
            saveLayoutStateBtn.DetermineState(); 
        }

        /// <summary>
        /// Only the Layout hint leads to a refresh; every other hint returns without doing
        /// anything.
        /// </summary>
        void OnUpdateUISettings(object sender, UISettingsEventArgs e)
        {
            UISettingsEventArgs.UISettingsHint hint = e.Hint;

            if (hint != UISettingsEventArgs.UISettingsHint.Layout)
            {
                return;
            }
            DetermineState();
        }
        #endregion
    }
}
