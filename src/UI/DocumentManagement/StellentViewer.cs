using System;
using System.Windows.Forms;
using Stellent.IBPM.Interop.Common;

namespace PrivaLia.AppClient.UI.DocumentManagement
{
    public partial class StellentViewer : Form
    {
        /// <summary>
        /// These fields stay null until InitializeViewer is called, and the page is only rendered
        /// when both are set.
        /// </summary>
        Stellent.IBPM.Interop.Common.DocInfoClass docInfoClass;
        Stellent.IBPM.Interop.Common.UserToken    userToken;

        public StellentViewer()
        {
            InitializeComponent();

            // Rendering waits for Load, so InitializeViewer must be called before the form is
            // shown or the viewer stays blank.
            Load += new EventHandler(OnLoad);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if (userToken != null && docInfoClass != null)
            {
                // The token has to be set before LoadOptikaPage, which renders the document.
                pageClass.UserToken = userToken;

                // Once the user token is set, LoadOptikaPage() renders the document.
                pageClass.LoadOptikaPage(docInfoClass, 393434, 9, "");

                //Maintains the aspect ratio when resizing, a value of 1 just goes by width
                pageClass.FitSides = 1;
            }
        }

        /// <summary>
        /// Only stores the values and renders nothing. Calling it after the form has loaded has no
        /// visible effect.
        /// </summary>
        public void InitializeViewer(UserToken userToken, DocInfoClass docInfoClass)
        {
            this.userToken      = userToken;
            this.docInfoClass   = docInfoClass;
        }
    }
}
