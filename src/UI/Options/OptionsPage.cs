/*
 * Option tab pages. OptionsPanel is a page that fills its parent, holds OptionsGroup controls and
 * asks each of them to refresh its state. AdvancedOptionsPanel builds one group and binds its
 * controls to system-setting and user-preference actions.
 */
using System.Windows.Forms;
using PrivaLia.AppUIWinForm;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.UI.Options
{
    public class OptionsPanel : TabPageAdv
    {
        public OptionsPanel()
            : this("Options")
        {
        }

        public OptionsPanel(string text)
        {
            Text = text;
            Dock = DockStyle.Fill;
            
            // When this runs from the base constructor, no derived constructor has added groups
            // yet, so it refreshes nothing. Subclasses call DetermineState again after building
            // their controls.
            DetermineState();
        }

        /// <summary>
        /// Each call adds another group that fills the page.
        /// </summary>
        protected OptionsGroup CreateOptionsGroup()
        {
            OptionsGroup optionsGroup = new OptionsGroup
                                            {
                                                Dock = DockStyle.Fill
                                            };

            Controls.Add(optionsGroup);

            return optionsGroup;
        }

        /// <summary>
        /// Only direct children that are OptionsGroup are refreshed; nested controls are reached
        /// only through their group.
        /// </summary>
        protected void DetermineState()
        {
            foreach (Control c in Controls)
            {
                if (c is OptionsGroup)
                {
                    ((OptionsGroup)c).DetermineState();
                }
            }
        }
    }
    
    public class AdvancedOptionsPanel : OptionsPanel
    {
        private readonly AppActionButton clearCacheBtn;
        private readonly AppClientCheckBox toggleSlowSimulationCheckbox;
        private readonly AppClientComboBox appErrorActionComboBox;
        private readonly AutoLabel appErrorActionLbl;
        private readonly AppClientCheckBox toggleShowAppConfigCatalogCheckbox;
        private readonly AppClientCheckBox enableAutoCommitChk;
        private readonly AppClientCheckBox clearTablesOnSearchChk;
        private readonly AppClientRichEdit autoSuggestDelayText;
        private readonly AutoLabel autoSuggestDelayLbl;

        public AdvancedOptionsPanel()
            : base("Advanced Options")
        {
            OptionsGroup advancedOptionsGroup = CreateOptionsGroup();
            // Each field is passed by ref, which C# allows for readonly fields only inside a
            // constructor, so the group can assign the control it creates.
            advancedOptionsGroup.InitializeButton(ref clearCacheBtn, PrivaLiaAppClient.AppClientSystemSettingsController.ClearAllCacheItemsAction);
            advancedOptionsGroup.InitializeCheckBox(ref toggleSlowSimulationCheckbox, PrivaLiaAppClient.UserPrefsController.ToggleSlowSimulationModeAction);
            // The combo box's initial value is the current ErrorAction converted to int.
            advancedOptionsGroup.InitializeComboBox(ref appErrorActionComboBox, ref appErrorActionLbl, PrivaLiaAppClient.UserPrefsController.ChangeApplicationErrorAction, "ApplicationErrorActionNames", (int)PrivaLiaAppClient.UserPrefsController.UISettings.ErrorAction);

            advancedOptionsGroup.InitializeCheckBox(ref toggleShowAppConfigCatalogCheckbox, PrivaLiaAppClient.UserPrefsController.ShowAppConfigCatalogAction);
            advancedOptionsGroup.InitializeCheckBox(ref enableAutoCommitChk, PrivaLiaAppClient.UserPrefsController.EnableAutoCommitAction);
            advancedOptionsGroup.InitializeCheckBox(ref clearTablesOnSearchChk, PrivaLiaAppClient.UserPrefsController.ClearTablesOnSearchAction);
            // The current delay is shown as text through ToString.
            advancedOptionsGroup.InitializeRichEdit(ref autoSuggestDelayText, ref autoSuggestDelayLbl, "AutoSuggest Delay (milliseconds):", PrivaLiaAppClient.UserPrefsController.ChangeAutoSuggestDelayAction, PrivaLiaAppClient.UserPrefsController.UISettings.AutoSuggestDelay.ToString());

            // This second pass refreshes the group created above, which did not exist yet when the
            // base constructor ran.
            DetermineState();
        }
    }
}
