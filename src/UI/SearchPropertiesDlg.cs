/*
 * Dialog for naming a saved search and switching it between private and public. The name box is
 * bound to the DBSearch's DisplayName, so edits go straight into the caller's search object. The
 * checkbox acts through a MakeSearchPublicAction on that same search.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using PrivaLia.WinFormCore;
using PrivaLiaAppClient=PrivaLia.AppClient.PrivaLiaAppClient;
using PrivaLia.AppUICommon;
using PrivaLia.AppUICommon.Actions.NavigationActions;
using PrivaLia.DB.Core;
using PrivaLia.Utility;




namespace PrivaLia.AppClient.UI
{
	public class SearchPropertiesDlg : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox searchNameTextBox;
		private System.Windows.Forms.Label searchNamelabel;
		private PrivaLia.WinFormCore.HorizontalDlgControlPanel dlgControlPanel;
		private PrivaLia.AppClient.UI.AppClientCheckBox privateCheckBox;
	  DBSearch search;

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
		private void InitializeComponent()
		{
			this.searchNameTextBox = new System.Windows.Forms.TextBox();
			this.searchNamelabel = new System.Windows.Forms.Label();
			this.dlgControlPanel = new PrivaLia.WinFormCore.HorizontalDlgControlPanel();
			this.privateCheckBox = new PrivaLia.AppClient.UI.AppClientCheckBox();
			this.SuspendLayout();
			// 
			// searchNameTextBox
			// 
			this.searchNameTextBox.Location = new System.Drawing.Point(93, 6);
			this.searchNameTextBox.Name = "searchNameTextBox";
			this.searchNameTextBox.Size = new System.Drawing.Size(233, 20);
			this.searchNameTextBox.TabIndex = 0;
			// 
			// searchNamelabel
			// 
			this.searchNamelabel.AutoSize = true;
			this.searchNamelabel.Location = new System.Drawing.Point(12, 9);
			this.searchNamelabel.Name = "searchNamelabel";
			this.searchNamelabel.Size = new System.Drawing.Size(75, 13);
			this.searchNamelabel.TabIndex = 1;
			this.searchNamelabel.Text = "Search Name:";
			// 
			// dlgControlPanel
			// 
			this.dlgControlPanel.BackColor = System.Drawing.Color.Transparent;
			this.dlgControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dlgControlPanel.Location = new System.Drawing.Point(0, 85);
			this.dlgControlPanel.Name = "dlgControlPanel";
			this.dlgControlPanel.Size = new System.Drawing.Size(338, 32);
			this.dlgControlPanel.TabIndex = 2;
			// 
			// privateCheckBox
			// 
			this.privateCheckBox.AutoSize = true;
			this.privateCheckBox.Location = new System.Drawing.Point(15, 32);
			this.privateCheckBox.Name = "privateCheckBox";
			this.privateCheckBox.Size = new System.Drawing.Size(169, 17);
			this.privateCheckBox.TabIndex = 3;
			this.privateCheckBox.UseMenuStyleText = true;
			this.privateCheckBox.UseVisualStyleBackColor = true;
			// 
			// SearchPropertiesDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(338, 117);
			this.ControlBox = false;
			this.Controls.Add(this.privateCheckBox);
			this.Controls.Add(this.dlgControlPanel);
			this.Controls.Add(this.searchNamelabel);
			this.Controls.Add(this.searchNameTextBox);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SearchPropertiesDlg";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Save Search";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public SearchPropertiesDlg( DBSearch search )
		{
      // The search is stored first because the checkbox action and the data binding below both use
      // it once InitializeComponent has created the controls.
      this.search = search;			
			InitializeComponent();
			privateCheckBox.Action = new MakeSearchPublicAction( PrivaLiaAppClient.AppClientDataController , search );
      // DetermineState runs only after the action has been attached to the checkbox.
      privateCheckBox.DetermineState();			
			//Give controls friendlier names:
			this.Text = Resource.String( "SearchPropertiesDlgText");
      searchNamelabel.Text = Resource.String( "SearchNameLabelText");
			//Set data bindings
			searchNameTextBox.DataBindings.Add("Text", search, "DisplayName");			
			//Overwrite the hook-ups the dlgControlPanel did
			//such as help and apply buttons not being visible, etc.
			dlgControlPanel.ApplyButton.Visible = false;
			dlgControlPanel.HelpButton.Visible = false;			
			dlgControlPanel.OKButton.Click += new EventHandler(OnOKButtonClick);
			dlgControlPanel.CancelButton.Click += new EventHandler(OnCancelButtonClick);
		}

		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void OnOKButtonClick(object sender, EventArgs e)
		{
			// The binding writes the box's text into DisplayName on validation, which happens as
			// focus moves to the OK button, so this check reads the typed name. When there is no
			// name, no DialogResult is set here.
			if( StringEval.HasValue( search.DisplayName ) )
			{
        //Set the search Name that is used with the
        //same computed name as display name and Name
        //This assures that the display name is 
        //what is displayed in the navbar.
        search.SetNameAsDisplayName();
				DialogResult = DialogResult.OK;				
			}
		}
  }
}
