/*
 * Extends the user-preferences controller with catalog-group handling, layout saving, validation
 * of the auto-commit timer frequency, and panel and password UI actions. Catalog groups are kept
 * out of the current application item and tracked through the base class's CurrentCatalogGroup
 * instead. The color setters act on that group and do nothing when none is set. Layout saves read
 * the current layout from PrivaLiaAppClient according to UISettings.LayoutState. Setting changes
 * are announced to views through UpdateUIState hints.
 */
using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Spell;
using System.Drawing;

using PrivaLia.AppEngine.Runtime;
using PrivaLia.Application;
using PrivaLia.Application.Catalogs;
using PrivaLia.AppUIWinForm;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.EventArgs;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.Controllers
{
    //************************************************************************
    // Controller class in the Model View Controller pattern
    //************************************************************************
    public class AppClientUserPrefsController : UserPrefsController
    {
        #region Public Methods

        public override void SetCurrentAppItem(CVApplicationItem currentAppItem)
        {
            // A catalog group is never stored as the current application item. It is cleared here
            // and set separately through SetCurrentCatalogGroup.
            if (currentAppItem is CVCatalogGroup)
            {
                base.SetCurrentAppItem(null);
            }
            else
            {
                base.SetCurrentAppItem(currentAppItem);
            }
        }

        public void SetCurrentCatalogGroup(CVCatalogGroup currentCatalogGroup, bool reflectViewColor)
        {
            if (currentCatalogGroup != null)
            {
                base.CurrentCatalogGroup = currentCatalogGroup;
                // The flag is set on the group object itself, so it stays on that group after
                // another group becomes current.
                currentCatalogGroup.ReflectViewColor = reflectViewColor;
            }
            else
            {
                base.CurrentCatalogGroup = null;
            }
        }
        public void SetCurrentCatalogGroupViewColor(Color color)
        {
            // With no current group, the color change is dropped without notice.
            if (base.CurrentCatalogGroup != null)
                base.CurrentCatalogGroup.ViewColor = color;
        }
        public void SetCurrentCatalogGroupBackColor(Color color)
        {
            if (base.CurrentCatalogGroup != null)
                base.CurrentCatalogGroup.BackColor = color;
        }


        public override void SaveBinderLayoutSettings(bool explicitSave)
        {
            // Nothing is saved in the Restore state. An explicit save then proceeds only in
            // Maximize, and an implicit save proceeds for any state ordered after Restore in the
            // enum.
            if (base.UISettings.LayoutState != LayoutState.Restore)
            {
                if ((explicitSave && base.UISettings.LayoutState == LayoutState.Maximize) ||
                    (!explicitSave && base.UISettings.LayoutState >= LayoutState.Restore))
                {
                    
                        // No layout is read back while a layout is being loaded.
                        if (!PrivaLiaAppClient.LoadingLayoutInProgress)
                        {
                            // Bookmark and binder settings are both captured for the same layout
                            // state.
                            base.UISettings.BookmarkLayoutSettings = PrivaLiaAppClient.GetBookmarkLayoutSettings(base.UISettings.LayoutState);
                            base.UISettings.BinderLayoutSettings = PrivaLiaAppClient.GetBinderLayoutSettings(base.UISettings.LayoutState);
                        }
                    
                }
            }
        }
        public override void SaveNavigationLayoutSettings(bool explicitSave)
        {
            // The navigation layout follows the same state and load rules as
            // SaveBinderLayoutSettings.
            if (base.UISettings.LayoutState != LayoutState.Restore)
            {
                if ((explicitSave && base.UISettings.LayoutState == LayoutState.Maximize) ||
                    (!explicitSave && base.UISettings.LayoutState >= LayoutState.Restore))
                {
                    if (!PrivaLiaAppClient.LoadingLayoutInProgress)
                    {
                        base.UISettings.NavigationLayoutSettings = PrivaLiaAppClient.GetNavigationLayoutSettings(base.UISettings.LayoutState);
                    }
                }
            }
        }

        public override void SetAutoCommitTimerFrequency(string val)
        {
            if (StringEval.IsEmpty(val))
            {
                MessageBox.Show(Resource.String("AutoCommitTimerFreqError"));
            }
            else
            {
                try
                {
                    // Non-numeric or out-of-range text makes int.Parse throw, and the catch below
                    // shows the same error. For example, "abc" and "0" both show the error, while
                    // "5" is stored.
                    int frequency = int.Parse(val);

                    if (frequency < 1)
                    {
                        MessageBox.Show(Resource.String("AutoCommitTimerFreqError"));
                    }
                    else
                    {
                        // Only a valid value of at least 1 is stored, and only then are views
                        // notified.
                        base.AutoCommitSettings.TimerFrequency = frequency;
                        base.UpdateUIState(UISettingsEventArgs.UISettingsHint.AutoCommitChanged);
                    }
                }
                catch (System.Exception)
                {
                    MessageBox.Show(Resource.String("AutoCommitTimerFreqError"));
                }
            }
        }


        public override void ChangeShowDataContextPanelPref()
        {
            //Change status of Info Panel as long as user has preferences to show the panel, and the status isn't blocked from changing
            if (base.UISettings.ShowDataContextPanel && !PrivaLiaAppClient.MainForm.IsNavPanelVisible)
            {
                //Indicate that the panel is blocked and should remain open
                base.UISettings.ShowDataContextPanel = true;
            }
            else
            {
                //Change status of Info Panel
                base.UISettings.ShowDataContextPanel = !base.UISettings.ShowDataContextPanel;
            }
            //Update for all views
            base.UpdateUIState(UISettingsEventArgs.UISettingsHint.DataContextPanelChanged);
        }

        public override void ChangePassword()
        {
            //Display the change password dialog
            PrivaLia.AppClient.UI.ChangePasswordDlg dlg = new PrivaLia.AppClient.UI.ChangePasswordDlg();
            // ShowDialog blocks until the dialog closes. A dialog shown this way is not disposed
            // on close, so it is disposed explicitly.
            dlg.ShowDialog();
            dlg.Dispose();
        }
        #endregion
    }
}
