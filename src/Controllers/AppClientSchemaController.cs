/*
 * Supplies the task-id prompt for the base SchemaController by overriding PromptForTaskId and
 * handing the call straight to PrivaLiaAppClient.PromptForTaskId.
 */
using System.Windows.Forms;

using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.AppUICommon.CustomControls;
using PrivaLia.AppUICommon.Actions.Menu;
using PrivaLia.AppUICommon.Support;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpecification;
using PrivaLia.AppSpecification.DB;
using PrivaLia.AppUIWinForm.Support;
using PrivaLia.AppEngine;
using PrivaLia.WinForm.CustomControls;
using PrivaLia.DB.Schema.DB;
using PrivaLia.DB.SearchEngine;
using PrivaLia.DB;
using PrivaLia.WinForm.Actions;
using PrivaLia.DB.Schema;
using PrivaLia.Localization;
using PrivaLia.Localization.DB;
using PrivaLia.AppUIWinForm.Themes;
using PrivaLia.WinForm;
using PrivaLia.AppUIWpf;
using System.Windows;

namespace PrivaLia.AppClient.Controllers
{
    /// <summary>
    /// Controller for building and presenting a schema text viewer
    /// </summary>
    public class AppClientSchemaController : SchemaController
    {
        protected override bool PromptForTaskId(out string taskId)
        {
            // Both the returned flag and the out taskId come unchanged from the static prompt, so
            // whatever it yields on a false result is passed on as is.
            return PrivaLiaAppClient.PromptForTaskId(out taskId);
        }
    }
}
