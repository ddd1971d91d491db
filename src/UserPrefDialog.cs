using System;
using System.Windows.Forms;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppClient.UI.Options;
using PrivaLia.WinFormCore;
using Syncfusion.Windows.Forms.Tools;

namespace PrivaLia.AppClient
{
	/// <summary>
	/// Summary description for UserPrefDialog.
	/// </summary>
	public class UserPrefDialog : Form
	{
		// BUG FIXES for 15193 Refreshed functionality change from UserPreferences to OptionsDialog
		private HelpProvider helpProvider;
		private TabControlAdv tabControlAdv;
		private OptionsPanel userOptions;
		private OptionsPanel advOptions;
		private LoggingConfigPanel loggingConfigPanel;
		private TracingConfigPanel tracingConfigPanel;
		private HorizontalDlgControlPanel controlPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public UserPrefDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Controls are built in code because InitializeComponent is empty.
			InitializeForm();
			helpProvider = new HelpProvider();
		}

		private void InitializeForm()
		{
			// set the dlg attrs
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			// instantiate the controls
			tabControlAdv = new TabControlAdv();
			controlPanel = new HorizontalDlgControlPanel();
			// 
			// prefForm
			// 
			tabControlAdv.SuspendLayout();
			this.SuspendLayout();
			// intialize each control
			InitializeTabControl();
			InitializeControlPanel();
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(375, 450);
			this.Controls.Add(this.tabControlAdv);
			this.Name = "UserPrefDialog";
			this.Text = "Options";
			tabControlAdv.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void InitializeTabControl()
		{
			((System.ComponentModel.ISupportInitialize)(this.tabControlAdv)).BeginInit();
			// instantiate the tabs
			userOptions = new UserPanel();
			// perm check
			// BUG FIX for 15197: static global
			if (PrivaLiaAppClient.AppClientMainFormController.UserOptionsAction.HasPermission)
			{
				tabControlAdv.TabPages.Add(userOptions);
			}

			// advanced userpanel
			// BUG FIX for 15198: System options
			advOptions = new AdvancedOptionsPanel();
			// perm check
			// BUG FIX for 15197: static global
			if (PrivaLiaAppClient.AppClientMainFormController.AdvancedUserOptionsAction.HasPermission)
			{
				tabControlAdv.TabPages.Add(advOptions);
			}

			// Logging
			loggingConfigPanel = new LoggingConfigPanel();
			tabControlAdv.TabPages.Add(loggingConfigPanel);
			// Tracing
			tracingConfigPanel = new TracingConfigPanel();
			tabControlAdv.TabPages.Add(tracingConfigPanel);

			// init props
			this.tabControlAdv.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) 
				                        | AnchorStyles.Left) | AnchorStyles.Right; 
			this.tabControlAdv.Location = new System.Drawing.Point(0, 0);
			this.tabControlAdv.Size = new System.Drawing.Size(375, 418);
			// 
			// prefTabCtrl
			// 
			this.tabControlAdv.Location = new System.Drawing.Point(0, 0);
			this.tabControlAdv.Name = "tabControlAdv";
			this.tabControlAdv.TabIndex = 0;
			((System.ComponentModel.ISupportInitialize)(this.tabControlAdv)).EndInit();
		}

		private void InitializeControlPanel()
		{
			controlPanel.OKButton.Click += new System.EventHandler(this.OnOKButtonClick);
			controlPanel.CancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
			controlPanel.HelpButton.Click += new System.EventHandler(this.OnHelpButtonClick);
			controlPanel.ApplyButton.Visible = false;
			// Docked at the bottom; the tab control is anchored on all sides, so it resizes above
			// the panel.
			controlPanel.Dock = DockStyle.Bottom;
			controlPanel.Location = new System.Drawing.Point(0, tabControlAdv.Height);
			this.Controls.Add(this.controlPanel);
		}

		private int GetWidth()
		{
			return (controlPanel.Width > tabControlAdv.Width ? controlPanel.Width : 
				tabControlAdv.Width);
		}

		private int GetHeight()
		{
			return controlPanel.Height + tabControlAdv.Height;
		}

		#region Event Handlers

		private void OnOKButtonClick(object sender, System.EventArgs e)
		{
			// true results in the close of the form
			this.DialogResult = DialogResult.OK;
			// The caller reads DialogResult, so it is set before Close. Cancel leaves it unset.
			this.Close();
		}

		private void OnCancelButtonClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void OnHelpButtonClick(object sender, System.EventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion		
	}
}
