/*
 * Supplies the TestConnectionPerformance action category and, when run, opens a
 * TestConnectionPerformance form as a modal dialog, then disposes it once the user closes it.
 */
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using PrivaLia.Utility;
using System.Windows.Forms;
using PrivaLia.AppEngine.Domain;
using PrivaLia.AppEngine;
using Syncfusion.GridConverter;
using PrivaLia.AppClient.UI;
using Syncfusion.Windows.Forms.Grid;
using PrivaLia.AppEngine.Services;

namespace PrivaLia.AppClient.Actions.HelpActions
{
    [ActionIdAttribute( HasId = true )]
    public class PrivaLiaTestConnectionPerformanceAction : BaseAction
    {
        public PrivaLiaTestConnectionPerformanceAction( MainFormController controller ) : base( controller )
        {
        }


        public override ActionNameCategory NameOfAction
        {
            get { return ActionNameCategory.TestConnectionPerformance; }
        }

        public override void DoAction()
        {
            TestConnectionPerformance t = new TestConnectionPerformance();
            // ShowDialog blocks until the form closes, and a form closed this way is not disposed
            // automatically, so the explicit Dispose afterward releases its resources.
            t.ShowDialog();
            t.Dispose();
        }            
    }
}
