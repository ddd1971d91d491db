using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using PrivaLia.AppSpec.DB;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppEngine.Runtime.API;
using PrivaLia.DB.Transaction;
using PrivaLia.AppClient.Instrumentation;
using PrivaLia.Utility.Instrumentation;
using System.Configuration.Install;
using System.Security.Principal;
using PrivaLia.WinFormCore;
using PrivaLia.DB.Schema;
using PrivaLia.AppEngine.Runtime.Proxy;

namespace PrivaLia.AppClient.UI
{
    public partial class TestConnectionPerformance : Form
    {
        /// <summary>
        /// Shown in a result label when its test's worker finished with Cancel set: by an exception, a
        /// server not connected or, for test three, by finding no table to query.
        /// </summary>
        private readonly string FAIL_TEXT = "Fail";

        /// <summary>
        /// Each start time is written on its worker's thread and read in that worker's completed
        /// handler on the UI thread; each test keeps its own field so the three runs can overlap.
        /// </summary>
        private DateTime startTimeTestOne;
        private DateTime startTimeTestTwo;
        private DateTime startTimeTestThree;

        /// <summary>
        /// Opens a dialog that times three server round trips on separate background workers and
        /// shows a support email link.
        /// </summary>
        public TestConnectionPerformance()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts all three tests at once and disables the test button until every result label is
        /// visible again. Calling RunWorkerAsync on a worker that is still busy throws, which is
        /// why the button stays disabled while any test runs.
        /// </summary>
        private void RunPerformanceDiagonstics()
        {
            progressBarTestOne.Visible = true;
            progressBarTestTwo.Visible = true;
            progressBarTestThree.Visible = true;

            labelTimeSpanTestOne.Visible = false;
            labelTimeSpanTestTwo.Visible = false;
            labelTimeSpanTestThree.Visible = false;

            buttonTest.Enabled = false;

            //The event handler OnRunWorkerCompletedBackgroundWorkerTestOne will load the test results on the UI thread.

            //If a background operation is in progress, a background worker can initiate one or more asynchronous operations in response to progress changes.
            //Specifically, the RunWorkerAsync method executes the background operation on a separate thread, and ReportProgress can be used to update the progress.
            backgroundWorkerTestOne.RunWorkerAsync();
            backgroundWorkerTestTwo.RunWorkerAsync();
            backgroundWorkerTestThree.RunWorkerAsync();
        }

        /// <summary>
        /// The tests run as soon as the dialog loads, so the user sees results without pressing the
        /// button.
        /// </summary>
        private void OnLoadTestConnectionPerformance(object sender, EventArgs e)
        {
            RunPerformanceDiagonstics();
        }

        private void OnLinkClickedLinkLabelTechnicalSupport(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link text is used directly as the mail address, so changing the label's text
            // changes where mail goes.
            System.Diagnostics.Process.Start(string.Format("mailto:{0}", linkLabelTechnicalSupport.Text));
        }

        private void OnClickbuttonTest(object sender, EventArgs e)
        {
            RunPerformanceDiagonstics();
        }

        /// <summary>
        /// Times fetching every view specification through the object provider. The time covers
        /// token validation and the connection check as well as the fetch itself.
        /// </summary>
        private void OnDoWorkBackgroundWorkerTestOne(object sender, DoWorkEventArgs e)
        {
            try
            {
                startTimeTestOne = DateTime.Now;

                //Get the AppObjectProvider
                IAppObjectProvider app = CVEngine.Instance.ConnectionManager.AppObjectProviderAPI;

                //Verify that the security token has not expired. If it has, renew the token.
                //This must be called before setting the call context as the security context
                //will be lost after renewing a token.
                CVEngine.Instance.AppServerConnection.ValidateSecurityToken();

                //Set the call context in case a policy wants to use it
                CVEngine.Instance.AppServerConnection.SetCallContext();

                // When the server is not connected nothing is fetched and the test reports a failure.
                e.Cancel = !CVEngine.Instance.AppServerConnection.CheckConnected();
                if (!e.Cancel)
                {
                    //Get all of the view specifications
                    app.FindAll<ViewSpec>();
                }
            }
            catch (Exception ex)
            {
                // Marks the run as failed so the completed handler shows the failure text instead
                // of a time.
                e.Cancel = true;

                AppClientInstrumentor.AppClientMessages.Error(ex, ex.Message, EventNotifyFlags.DisplayMessageBox);
            }
        }

        private void OnRunWorkerCompletedBackgroundWorkerTestOne(object sender, RunWorkerCompletedEventArgs e)
        {
            // The elapsed time is measured here on the UI thread, so it also includes any wait
            // before this handler ran, such as the error message box being shown.
            TimeSpan timespan = DateTime.Now.Subtract(startTimeTestOne);

            progressBarTestOne.Visible = false;

            if (e.Cancelled)
            {
                labelTimeSpanTestOne.Text = FAIL_TEXT;
            }
            else
            {
                labelTimeSpanTestOne.Text = string.Format("{0} mSec", (int)timespan.TotalMilliseconds);
            }

            labelTimeSpanTestOne.Visible = true;

            // Re-enables the button only when all three labels are visible, meaning that this is
            // the last test to finish.
            buttonTest.Enabled = labelTimeSpanTestOne.Visible && labelTimeSpanTestTwo.Visible && labelTimeSpanTestThree.Visible;
        }

        /// <summary>
        /// Times fetching the schema from the application server, with the same token-then-context
        /// order as test one.
        /// </summary>
        private void OnDoWorkBackgroundWorkerTestTwo(object sender, DoWorkEventArgs e)
        {
            try
            {
                startTimeTestTwo = DateTime.Now;

                //Get the application server client API
                IAppServerClientAPI appServerProxy = CVEngine.Instance.ConnectionManager.AppServerClientAPI;

                //Verify that the security token has not expired. If it has, renew the token.
                //This must be called before setting the call context as the security context
                //will be lost after renewing a token.
                CVEngine.Instance.AppServerConnection.ValidateSecurityToken();

                //Set the call context in case a policy wants to use it
                CVEngine.Instance.AppServerConnection.SetCallContext();

                // As in test one, a disconnected server is skipped and reported as a failure.
                e.Cancel = !CVEngine.Instance.AppServerConnection.CheckConnected();
                if (!e.Cancel)
                {
                    //Get the schema from the server
                    appServerProxy.GetSchema();
                }
            }
            catch (Exception ex)
            {
                // Any exception marks the test as failed and is reported through a message box.
                e.Cancel = true;
                
                AppClientInstrumentor.AppClientMessages.Error(ex, ex.Message, EventNotifyFlags.DisplayMessageBox);
            }
        }

        private void OnRunWorkerCompletedBackgroundWorkerTestTwo(object sender, RunWorkerCompletedEventArgs e)
        {
            // Elapsed time is computed here, not in the worker, so it includes the delay before
            // the completed event ran.
            TimeSpan timespan = DateTime.Now.Subtract(startTimeTestTwo);

            progressBarTestTwo.Visible = false;

            if (e.Cancelled)
            {
                labelTimeSpanTestTwo.Text = FAIL_TEXT;
            }
            else
            {
                labelTimeSpanTestTwo.Text = string.Format("{0} mSec", (int)timespan.TotalMilliseconds);
            }
            
            labelTimeSpanTestTwo.Visible = true;

            // Same rule as test one: the button comes back only when all three results are shown.
            buttonTest.Enabled = labelTimeSpanTestOne.Visible && labelTimeSpanTestTwo.Visible && labelTimeSpanTestThree.Visible;
        }

        /// <summary>
        /// Times reading up to one hundred rows from the first common table found. The table lookup
        /// happens before token validation, so it falls inside the timed span.
        /// </summary>
        private void OnDoWorkbackgroundWorkerTestThree(object sender, DoWorkEventArgs e)
        {
            try
            {
                startTimeTestThree = DateTime.Now;

                // Stays empty only when neither table exists, and the method returns before that
                // empty name would be used.
                String tableName = String.Empty;

                //Simple check of a few common tables to see if they exist
                if (SchemaManager.Schema.TableExists("GNCommon"))
                {
                    tableName = "GNCommon";
                }
                else if (SchemaManager.Schema.TableExists("Assess"))
                {
                    tableName = "Assess";
                }
                else
                {
                    //Neither GNCommon nor Assess exist
                    e.Cancel = true;

                    // Returns without a query, and the Cancel flag makes the label show the
                    // failure text.
                    return;
                }

                //Get the application server client API
                IAppServerClientAPI appServerProxy = CVEngine.Instance.ConnectionManager.AppServerClientAPI;

                //Verify that the security token has not expired. If it has, renew the token.
                //This must be called before setting the call context as the security context
                //will be lost after renewing a token.
                CVEngine.Instance.AppServerConnection.ValidateSecurityToken();

                //Set the call context in case a policy wants to use it
                CVEngine.Instance.AppServerConnection.SetCallContext();

                e.Cancel = !CVEngine.Instance.AppServerConnection.CheckConnected();
                if (!e.Cancel)
                {
                    //Get one hundred records
                    String sqlCommand = String.Format("SELECT TOP 100 * from {0}", tableName);
                    // The table name is passed both on its own and inside the command text.
                    appServerProxy.FillData(tableName, sqlCommand);
                }
            }
            catch (Exception ex)
            {
                e.Cancel = true;

                AppClientInstrumentor.AppClientMessages.Error(ex, ex.Message, EventNotifyFlags.DisplayMessageBox);
            }
        }

        private void OnRunWorkerCompletedbackgroundWorkerTestThree(object sender, RunWorkerCompletedEventArgs e)
        {
            // Timing and display follow the same rules as the other two tests.
            TimeSpan timespan = DateTime.Now.Subtract(startTimeTestThree);

            progressBarTestThree.Visible = false;

            if (e.Cancelled)
            {
                labelTimeSpanTestThree.Text = FAIL_TEXT;
            }
            else
            {
                labelTimeSpanTestThree.Text = string.Format("{0} mSec", (int)timespan.TotalMilliseconds);
            }

            labelTimeSpanTestThree.Visible = true;

            buttonTest.Enabled = labelTimeSpanTestOne.Visible && labelTimeSpanTestTwo.Visible && labelTimeSpanTestThree.Visible;
        }
    }
}
