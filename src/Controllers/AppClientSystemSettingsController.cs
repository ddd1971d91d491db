/*
 * Extends the shared system settings controller with two spell-check dictionary browse actions and
 * passes update and cache-clearing requests to the client's update manager and data engine. The
 * two action properties return null until InitializeActions has run, because the fields are only
 * assigned there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.WinFormCore;
using PrivaLia.AppClient.Actions;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using Resource= PrivaLia.AppClient.Resource;


namespace PrivaLia.AppClient.Controllers
{
    public class AppClientSystemSettingsController : SystemSettingsController
    {
        private AppClientSpellCheckSystemDictionaryBrowseAction systemDictionaryBrowseAction;
        private AppClientSpellCheckUserDictionaryBrowseAction userDictionaryBrowseAction;

        public AppClientSpellCheckSystemDictionaryBrowseAction AppClientSpellCheckSystemDictionaryBrowseAction
        {
            get { return systemDictionaryBrowseAction; }
        }

        public AppClientSpellCheckUserDictionaryBrowseAction AppClientSpellCheckUserDictionaryBrowseAction
        {
            get { return userDictionaryBrowseAction; }
        }


        public override bool ApplicationUpdateAvailable
        {
            get
            {
                return PrivaLiaAppClient.AppUpdateManager.IsUpdateAvailable;
            }
        }

        public override void InitializeActions()
        {
            // The base actions are set up first; the two browse actions are then built with this
            // controller and appended to the same Actions collection.
            base.InitializeActions();

            systemDictionaryBrowseAction = new AppClientSpellCheckSystemDictionaryBrowseAction(this);
            userDictionaryBrowseAction = new AppClientSpellCheckUserDictionaryBrowseAction(this);

            // Add action objects to action collection
            this.Actions.AddRange(new BaseAction[] 
			{systemDictionaryBrowseAction,
             userDictionaryBrowseAction});
        }

        public override void UpdateApplication(bool forceUpdate)
        {
            // The wait cursor object is disposed when the update call returns or throws.
            using (WaitCursorCV cursor = new WaitCursorCV())
            {
                // Only Ctrl held alone gives true, because the comparison is exact; Ctrl+Shift,
                // for example, gives false.
                bool offLineFlag = (Control.ModifierKeys == Keys.Control);

                PrivaLiaAppClient.AppUpdateManager.UpdateApplication(forceUpdate, offLineFlag);
            }
        }

        public override void ClearAllCacheItems()
        {
            DialogResult res = MessageBox.Show(Resource.String("Cache.ClearAll"), Resource.String("Cache.ClearAllTitle"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
			// Cancel leaves everything untouched. On OK, open documents are closed first, then
			// engine data is cleared, then the engine cache.
			if(res == DialogResult.OK)
			{
                PrivaLiaAppClient.AppUpdateManager.CloseAllDocuments();
                PrivaLiaAppClient.AppClientDataController.DataEngine.ClearData(false);
                CVEngine.Instance.Cache.ClearAllCacheItems();
            }
        }
    }
}
