/*
 * Rename action for the desktop client: when the controller's current binder is a desktop report
 * binder, it asks the main form's application tree to rename the report named by that binder's
 * specification object name.
 */
using PrivaLia.AppClient.Controllers;
using PrivaLia.AppUICommon.Actions.ReportActions;
using PrivaLia.AppUICommon.Application.Binders;

namespace PrivaLia.AppClient.Actions
{
    #region Classes

    public class AppClientRenameReportAction : RenameReportAction
    {
        #region Constructors

        public AppClientRenameReportAction( AppClientBinderController controller )
            : base( controller )
        {
        }

        #endregion

        #region Method

        public override void DoAction()
        {
            // Other binder kinds fail the cast and give null, so the action does nothing for them.
            DesktopReportBinder binder = Controller.CurrentBinder as DesktopReportBinder;
            if( binder != null )
            {
                PrivaLiaAppClient.MainForm.AppTreeView.RenameReport( binder.ReportSpec.AppSpecification.ObjectName );
            }
        }

        #endregion
    }

    #endregion
}
