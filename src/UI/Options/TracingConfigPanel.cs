/*
 * Wraps a TracingConfigControl in a tab page that fills its container, captioned "Diagnostic
 * Tracing" unless another text is passed.
 */
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.UI.Options
{
    public class TracingConfigPanel : TabPageAdv
    {
        public TracingConfigPanel()
            : this("Diagnostic Tracing")
        {
        }

        /// <summary>
        /// The field initializer runs before either constructor body.
        /// </summary>
        private readonly TracingConfigControl tracingConfigControl = new TracingConfigControl();


        public TracingConfigPanel(string text)
        {
            Text = text;
            this.Dock = DockStyle.Fill;
            tracingConfigControl.Dock = DockStyle.Fill;
            Controls.Add(tracingConfigControl);
        }
    }
}
