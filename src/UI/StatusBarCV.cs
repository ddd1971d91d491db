/*
 * Builds the application's status bar, docked at the bottom, from two panels. The left panel shows
 * a connection icon beside a message line. The right panel holds an animated fetching indicator
 * with text, hidden until a message is set. The constructor must run InitializeComponent first,
 * because that creates the tooltip the main panel uses. Inner heights are BarHeight minus twice
 * the padding, 24 - 2 * 2 = 20. SetIndicatorMessage can be called from any thread and marshals
 * itself onto the UI thread; the other setters change controls directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Drawing;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI
{
	public class StatusBarCV : StatusBarAdv
	{
        #region Private Members
        
        /// <summary>
        /// Padding on every side of the bar; it is subtracted twice from BarHeight to give the
        /// 20-pixel height of the inner rows and labels.
        /// </summary>
        private const int DockPaddingVal = 2;
        private const int ComponentSpacingVal = 2;
        /// <summary>
        /// Starting width of the bar; the indicator panel takes half of it, 300 pixels.
        /// </summary>
        private const int BarWidth = 600;
        private const int BarHeight = 24;

		/// <summary>
		/// Owns the tooltip, so Dispose releases the tooltip together with it.
		/// </summary>
		private System.ComponentModel.Container components;
        private ToolTip toolTip;
        private StatusBarAdvPanel mainPanel;
        private StatusBarAdvPanel indicatorPanel;

        private TableLayoutPanel tableLayoutPanel;
        private Bitmap animatedPicture;
        private Label statusLabel;
        /// <summary>
        /// Shows the fetching animation; a PictureBox animates a GIF image by itself.
        /// </summary>
        private readonly PictureBox animatedPictureBox = new PictureBox();

        private TableLayoutPanel messageLayoutPanel;
        private Label messageLabel;
        private Bitmap connectIcon;
        private Bitmap disconnectIcon;
        /// <summary>
        /// Shows either connectIcon or disconnectIcon; SetConnectionStatus switches between these
        /// two bitmaps, which are loaded once at construction.
        /// </summary>
        private readonly PictureBox connectionPicBox = new PictureBox();

        #endregion

        #region Constructor
        public StatusBarCV()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Order matters: InitializeComponent creates toolTip, and InitializeMainPanel uses it
			// for the connection icon.
			InitializeStatusBar();
            InitializeMainPanel();
            InitializeIndicatorPanel();
        }
        #endregion
        #region Initialization
        private void InitializeStatusBar()
        {
            // StatusBarCV properties
            this.BackgroundColor = new BrushInfo(System.Drawing.SystemColors.Control);
            this.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.BorderColor = System.Drawing.Color.Black;
            this.BorderSingle = System.Windows.Forms.ButtonBorderStyle.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CustomLayoutBounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.DockPadding.All = DockPaddingVal;
            // Docking to the bottom makes the bar span the parent's width, so BarWidth only sets
            // its starting size.
            this.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.Spacing = new System.Drawing.Size(ComponentSpacingVal, ComponentSpacingVal);
            this.Name = "AppClientStatusBar";
            this.Size = new System.Drawing.Size(BarWidth, BarHeight);
        }

        //StatusBar Panel containing the connection state and message
        private void InitializeMainPanel()
        {
            mainPanel = new StatusBarAdvPanel();
            mainPanel.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
            mainPanel.BackgroundColor = new BrushInfo(System.Drawing.SystemColors.Control);
            mainPanel.BorderColor = System.Drawing.Color.Gray;
            mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            mainPanel.HAlign = HorzFlowAlign.Left;
            mainPanel.Location = new System.Drawing.Point(0, DockPaddingVal);
            mainPanel.Name = "MainPanel";
            mainPanel.Size = new System.Drawing.Size(500, 28);
            mainPanel.Text = string.Empty;

            ///Panel containing a message
            ////////////////////////////////////
            this.messageLayoutPanel = new TableLayoutPanel();
            // One 20-pixel row and two columns in a 500-pixel panel: 30 pixels for the connection
            // icon and 470 for the message.
            this.messageLayoutPanel.Size = new System.Drawing.Size(500, BarHeight - DockPaddingVal * 2);
            this.messageLayoutPanel.RowCount = 1;
            this.messageLayoutPanel.ColumnCount = 2;
            this.messageLayoutPanel.Dock = DockStyle.Fill;
            this.messageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f)); //Height  
            this.messageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 30f));  //Column1 Width
            this.messageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 470f)); //Column2 Width

            this.messageLabel = new Label();
            this.messageLabel.AutoSize = false;
            this.messageLabel.Size = new System.Drawing.Size(470, BarHeight - DockPaddingVal * 2);
            this.messageLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.messageLabel.Dock = DockStyle.Left;

            Assembly assembly = this.GetType().Assembly;
            // The icons are embedded resources of this assembly, found by their
            // namespace-qualified names.
            Stream st = assembly.GetManifestResourceStream("PrivaLia.AppClient.Images.connect.png");
            this.connectIcon = (Bitmap)Bitmap.FromStream(st);
            st = assembly.GetManifestResourceStream("PrivaLia.AppClient.Images.disconnect.png");
            this.disconnectIcon = (Bitmap)Bitmap.FromStream(st);
            // The bar starts out showing the disconnected icon until SetConnectionStatus(true) is
            // called.
            this.connectionPicBox.Image = this.disconnectIcon;
            this.connectionPicBox.Visible = true;
            this.connectionPicBox.Dock = DockStyle.Right;
            // 20 by 20 pixels, docked right so the icon sits against the message column.
            this.connectionPicBox.Size = new System.Drawing.Size(DockPaddingVal * 10, BarHeight - DockPaddingVal * 2);
            this.connectionPicBox.Margin = new Padding(0);
            this.toolTip.SetToolTip(connectionPicBox, Resource.String("Statusbar.ConnectionState.Tooltip")); 

            this.messageLayoutPanel.Controls.Add(this.messageLabel, 1, 0);
            // Column 0 holds the icon and column 1 the label, so the icon appears left of the
            // message even though it is added second.
            this.messageLayoutPanel.Controls.Add(this.connectionPicBox, 0, 0);
            this.messageLayoutPanel.Visible = true;
            mainPanel.Controls.Add(this.messageLayoutPanel);
            ////////////////////////////////////

            this.Controls.Add(mainPanel);
        }

        //StatusBar Panel containing the Asychronous retrieve element
        private void InitializeIndicatorPanel()
        {
            #region Panel containing indicator info
            this.indicatorPanel = new StatusBarAdvPanel();
            this.indicatorPanel.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.indicatorPanel.BackgroundColor = new BrushInfo(System.Drawing.SystemColors.Control);
            this.indicatorPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.indicatorPanel.HAlign = HorzFlowAlign.Center;
            this.indicatorPanel.Name = "IndicatorPanel";
            // BarWidth / 2 = 300 pixels wide and 24 - 2 * 2 = 20 pixels high, aligned to the right
            // of the bar.
            this.indicatorPanel.Size = new System.Drawing.Size(BarWidth / 2, BarHeight - DockPaddingVal * 2);
            this.indicatorPanel.Text = string.Empty;

            this.Controls.Add(this.indicatorPanel);

            this.tableLayoutPanel = new TableLayoutPanel();
            this.tableLayoutPanel.Size = new System.Drawing.Size(this.indicatorPanel.Size.Width, BarHeight - DockPaddingVal * 2);
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.Dock = DockStyle.Fill; 
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f)); //Height        
            // Columns of 80 pixels for the animation and 200 for the text, 280 of the panel's 300
            // pixels.
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80f)); //Column1 width
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200f)); //Column2 width

            this.statusLabel = new Label();
            this.statusLabel.AutoSize = false;
            this.statusLabel.Size = new System.Drawing.Size(200, BarHeight - DockPaddingVal * 2);
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.statusLabel.Dock = DockStyle.Left;

            Assembly assembly = this.GetType().Assembly;
            Stream st = assembly.GetManifestResourceStream("PrivaLia.AppClient.Images.FetchingData.gif");
            // The animated bitmap is loaded once and stays assigned to the picture box whether or
            // not the indicator is shown.
            this.animatedPicture = (Bitmap)System.Drawing.Bitmap.FromStream(st);
            this.animatedPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            this.animatedPictureBox.Image = this.animatedPicture;
            this.animatedPictureBox.Size = new System.Drawing.Size(DockPaddingVal * 10, BarHeight - DockPaddingVal * 2);
            this.animatedPictureBox.Dock = DockStyle.Right;
            this.animatedPictureBox.Margin = new Padding(0);

            this.tableLayoutPanel.Controls.Add(this.statusLabel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.animatedPictureBox, 0, 0);
            // Hidden until SetIndicatorMessage receives text.
            this.tableLayoutPanel.Visible = false;

            this.indicatorPanel.Controls.Add(this.tableLayoutPanel);
            #endregion
        }
		#endregion

		#region Public Methods
        public void SetConnectionStatus(bool connected)
        {
            // Only swaps the image, and without the InvokeRequired check that SetIndicatorMessage
            // makes.
            this.connectionPicBox.Image = connected ? this.connectIcon : this.disconnectIcon;
        }

        public void SetMessage(string msg)
        {
            // Sets the label directly, without marshaling onto the UI thread.
            this.messageLabel.Text = msg;
        }

        public void SetIndicatorMessage(string msg)
        {
            // When called from another thread, the method re-enters itself through Invoke, which
            // blocks the caller until the UI thread has run it.
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateIndicatorMessage(SetIndicatorMessage), new object[] { msg });
            }
            else
            {
                // Visibility follows StringEval.HasValue on the text, so the empty string passed
                // by ClearIndicatorMessage hides the animation and the label.
                this.tableLayoutPanel.Visible = StringEval.HasValue(msg);
                this.statusLabel.Text = msg;
                // Refresh repaints immediately rather than waiting for a later paint message, so
                // the change shows even if the UI thread stays busy afterwards.
                this.Refresh();
            }
        }

        public void ClearIndicatorMessage()
        {
            this.SetIndicatorMessage(string.Empty);
        }

        /// <summary>
        /// Delegate type used only to hand SetIndicatorMessage to Invoke.
        /// </summary>
        private delegate void UpdateIndicatorMessage(string message);        
        
        #endregion

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // The container, and with it the tooltip, is disposed only on explicit disposal; the
            // base class is called in both cases.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);

            this.SuspendLayout();

            // StatusBarCV
            this.ResumeLayout(false);
        }
        #endregion
    }
}
