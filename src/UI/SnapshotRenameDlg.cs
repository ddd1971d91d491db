using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrivaLia.WinFormCore;
using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI
{
	/// <summary>
	/// SummaryDescription for SnapshotRenameDlg.
	/// </summary>
	public class SnapshotRenameDlg : System.Windows.Forms.Form
	{
		// component designer generated code
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Label nameLbl;
		private System.Windows.Forms.TextBox nameEdit;
		private HorizontalDlgControlPanel dlgControlPanel;
        
        /// <summary>
        /// Gets or sets the name of the snap shot.
        /// </summary>
        /// <value>The name of the snap shot.</value>
        public string SnapShotName
        {
            get
            {   return snapShotName; }
            set
            {   snapShotName = value; }
        }
        /// <summary>
        /// Defaults to empty rather than null, so OnLoad can assign it to the text box before any
        /// caller sets a name.
        /// </summary>
        private string snapShotName = string.Empty;
        
		/// <summary>
		/// Constructor
		/// </summary>
		public SnapshotRenameDlg()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it reads and wires buttons on
			// dlgControlPanel, which that call creates.
			InitializeControlPanel();
		}

		#region InitializeControlPanel Method
		private void InitializeControlPanel()
		{
			dlgControlPanel.HelpButton.Visible = false;		// don't want the help button
			dlgControlPanel.ApplyButton.Visible = false; 	// apply button not used
			dlgControlPanel.OKButton.Click += new EventHandler(OnOKButtonClick);
			dlgControlPanel.CancelButton.Click += new EventHandler(OnCancelButtonClick);
		}
		#endregion


		#region OnLoad Method
		private void OnLoad(object sender, System.EventArgs e)
		{	
			// Runs on Load, so a SnapShotName set between construction and ShowDialog is the value
			// the user sees and edits.
			nameEdit.Text = SnapShotName;
		}
		#endregion


		#region OnOKButtonClick and OnCanelButtonClick Methods
		/// <summary>
		/// Event handler that occurs when the OK button is clicked
		/// </summary>
		private void OnOKButtonClick(object sender, System.EventArgs e)
		{
			// A blank entry is reported as Cancel rather than OK, so a caller checking for OK
			// never receives an empty name, and SnapShotName keeps its previous value.
			if (StringEval.HasValue(nameEdit.Text))
            {
            	SnapShotName = nameEdit.Text;
				DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
				DialogResult = DialogResult.Cancel;	
		}

		/// <summary>
		/// Event handler that occurs when the Cancel button is clicked
		/// </summary>
		private void OnCancelButtonClick(object sender,  System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it, so no explicit Close call is needed.
			DialogResult = System.Windows.Forms.DialogResult.Cancel;	
		}
		#endregion

		
		#region InitializeComponent and Dispose Methods
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Method required for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.dlgControlPanel = new PrivaLia.WinFormCore.HorizontalDlgControlPanel();
            this.nameLbl = new System.Windows.Forms.Label();
            this.nameEdit = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // dlgControlPanel
            // 
            this.dlgControlPanel.BackColor = System.Drawing.Color.Transparent;
            this.dlgControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dlgControlPanel.Location = new System.Drawing.Point(0, 46);
            this.dlgControlPanel.Name = "dlgControlPanel";
            this.dlgControlPanel.Size = new System.Drawing.Size(350, 32);
            this.dlgControlPanel.TabIndex = 3;
            // 
            // nameLbl
            // 
            this.nameLbl.Location = new System.Drawing.Point(8, 16);
            this.nameLbl.Name = "nameLbl";
            this.nameLbl.Size = new System.Drawing.Size(96, 24);
            this.nameLbl.TabIndex = 1;
            this.nameLbl.Text = "Bookmark Name:";
            // 
            // nameEdit
            // 
            this.nameEdit.Location = new System.Drawing.Point(104, 16);
            this.nameEdit.Name = "nameEdit";
            this.nameEdit.Size = new System.Drawing.Size(240, 20);
            this.nameEdit.TabIndex = 2;
            // 
            // SnapshotRenameDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(350, 78);
            this.ControlBox = false;
            this.Controls.Add(this.nameEdit);
            this.Controls.Add(this.nameLbl);
            this.Controls.Add(this.dlgControlPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "SnapshotRenameDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Rename Bookmark";
            this.Load += new System.EventHandler(this.OnLoad);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
