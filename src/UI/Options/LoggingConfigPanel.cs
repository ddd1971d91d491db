/*
 * Options tab page that fills itself and holds a single logging configuration control, also docked
 * to fill. The tab text defaults to "Logging" unless the caller gives other text.
 */
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient.UI.Options
{
    #region Classes

    public class LoggingConfigPanel : TabPageAdv
    {
        #region Members

        /// <summary>
        /// Created with the panel and added to its controls in the constructor, so every instance
        /// has exactly one such control.
        /// </summary>
        private readonly LoggingConfigControl loggingConfigControl = new LoggingConfigControl();

        #endregion

        #region Constructors

        public LoggingConfigPanel()
            : this( "Logging" )
        {
        }

        public LoggingConfigPanel( string text )
        {
            Text = text;

            Dock = DockStyle.Fill;

            loggingConfigControl.Dock = DockStyle.Fill;

            Controls.Add( loggingConfigControl );
        }

        #endregion
    }

    #endregion
}
