/*
 * Prompts for the application server's host and port and returns the answer through the two
 * collections the caller passes in. The text boxes start with the first usable host and port found
 * in those collections. A valid OK replaces their contents with the single entered pair, and any
 * other close leaves them as they were.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using PrivaLia.WinFormCore;

namespace PrivaLia.AppClient.UI
{
  public class HostAndPortDialog : Form 
  {
    /// <summary>
    /// Kept by reference: the dialog writes its result into the caller's collections rather than
    /// exposing properties.
    /// </summary>
    private readonly Collection<string> hostNames;
    private readonly Collection<int> ports;
    private HorizontalDlgControlPanel dlgControlPanel;
    private TextBox hostNameEdit;
    private Label hostNameLbl;
    private TextBox portNumberEdit;
    private Label portNumberLbl;
    private Label ProblemDescriptionLbl;
    private Label UserInstructionLbl;

    public HostAndPortDialog( Collection<string> hostNames, Collection<int> ports )
    {
      InitializeComponent();
      // Must follow InitializeComponent, which creates dlgControlPanel.
      InitializeControlPanel();
      this.hostNames = hostNames;
      this.ports = ports;
      PrepopulateTextBoxes( hostNames, ports );
    }

    private void InitializeControlPanel()
    {
      dlgControlPanel.HelpButton.Visible = false;
      dlgControlPanel.ApplyButton.Visible = false;
      dlgControlPanel.OKButton.Click += OnOKButtonClick;
      dlgControlPanel.CancelButton.Click += OnCancelButtonClick;
    }

    private void PrepopulateTextBoxes(IList<string> hostNames, IList<int> ports)
    {
      string hostName = string.Empty;
      int count;
      // The first non-empty host is used, so ["", "srv1"] prefills "srv1"; if none is found, the
      // box stays blank.
      for(count=0; count < hostNames.Count; count++)
        if( !string.IsNullOrEmpty( hostNames[count] ) )
        {
          hostName = hostNames[count];
          break;
        }
      string portStr = string.Empty;
      // Likewise, the first port greater than 0 and below IPEndPoint.MaxPort is shown, so [0,
      // 8080] prefills "8080"; if none qualifies, the box stays blank.
      for(count=0; count < ports.Count; count++)
        if(ports[count] > 0 && ports[count] < System.Net.IPEndPoint.MaxPort)
        {
          portStr = ports[count].ToString();
          break;
        }
      //Fill in the dialog control's fields
      //with the hosts and port settings we found (or did NOT
      //find) in the config file -- note we will accept the
      //prepopulated names as-is as valid answers because they
      //point the user in the right direction and the user can
      //change them if they are wrong here.
      hostNameEdit.Text = hostName;
      portNumberEdit.Text = portStr;
    }

    private void InitializeComponent()
    {
      this.portNumberEdit = new System.Windows.Forms.TextBox();
      this.portNumberLbl = new System.Windows.Forms.Label();
      this.hostNameEdit = new System.Windows.Forms.TextBox();
      this.hostNameLbl = new System.Windows.Forms.Label();
      this.dlgControlPanel = new PrivaLia.WinFormCore.HorizontalDlgControlPanel();
      this.ProblemDescriptionLbl = new System.Windows.Forms.Label();
      this.UserInstructionLbl = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // portNumberEdit
      // 
      this.portNumberEdit.Location = new System.Drawing.Point(99, 138);
      this.portNumberEdit.Name = "portNumberEdit";
      this.portNumberEdit.Size = new System.Drawing.Size(168, 20);
      this.portNumberEdit.TabIndex = 5;
      // 
      // portNumberLbl
      // 
      this.portNumberLbl.Location = new System.Drawing.Point(24, 141);
      this.portNumberLbl.Name = "portNumberLbl";
      this.portNumberLbl.Size = new System.Drawing.Size(69, 13);
      this.portNumberLbl.TabIndex = 4;
      this.portNumberLbl.Text = "&Port Number:";
      // 
      // hostNameEdit
      // 
      this.hostNameEdit.Location = new System.Drawing.Point(99, 112);
      this.hostNameEdit.Name = "hostNameEdit";
      this.hostNameEdit.Size = new System.Drawing.Size(168, 20);
      this.hostNameEdit.TabIndex = 3;
      // 
      // hostNameLbl
      // 
      this.hostNameLbl.Location = new System.Drawing.Point(30, 115);
      this.hostNameLbl.Name = "hostNameLbl";
      this.hostNameLbl.Size = new System.Drawing.Size(63, 13);
      this.hostNameLbl.TabIndex = 2;
      this.hostNameLbl.Text = "&Host Name:";
      // 
      // dlgControlPanel
      // 
      this.dlgControlPanel.BackColor = System.Drawing.Color.Transparent;
      this.dlgControlPanel.Location = new System.Drawing.Point(103, 176);
      this.dlgControlPanel.Name = "dlgControlPanel";
      this.dlgControlPanel.Size = new System.Drawing.Size(168, 32);
      this.dlgControlPanel.TabIndex = 6;
      // 
      // ProblemDescriptionLbl
      // 
      this.ProblemDescriptionLbl.Location = new System.Drawing.Point(12, 11);
      this.ProblemDescriptionLbl.Name = "ProblemDescriptionLbl";
      this.ProblemDescriptionLbl.Size = new System.Drawing.Size(275, 44);
      this.ProblemDescriptionLbl.TabIndex = 0;
      this.ProblemDescriptionLbl.Text = "A host name and port number must be specified for the PrivaLia Application Server" +
                                        " before the PrivaLia Desktop can run.";
      // 
      // UserInstructionLbl
      // 
      this.UserInstructionLbl.Location = new System.Drawing.Point(12, 62);
      this.UserInstructionLbl.Name = "UserInstructionLbl";
      this.UserInstructionLbl.Size = new System.Drawing.Size(265, 34);
      this.UserInstructionLbl.TabIndex = 1;
      this.UserInstructionLbl.Text = "Please provide a host and port to use for launching the Desktop:";
      // 
      // HostAndPortDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(295, 224);
      this.Controls.Add(this.UserInstructionLbl);
      this.Controls.Add(this.ProblemDescriptionLbl);
      this.Controls.Add(this.portNumberEdit);
      this.Controls.Add(this.portNumberLbl);
      this.Controls.Add(this.hostNameEdit);
      this.Controls.Add(this.hostNameLbl);
      this.Controls.Add(this.dlgControlPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "HostAndPortDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Missing Host or Port Specification";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private void OnOKButtonClick(object sender, EventArgs e)
    {
      string host = hostNameEdit.Text.Trim();
      string portString = portNumberEdit.Text.Trim();
      int port;
      // Only a non-blank trimmed host with a port number from 1 to 65535 is accepted; anything else
      // closes the dialog as Cancel and leaves both collections untouched.
      if( !string.IsNullOrEmpty( host ) && int.TryParse( portString, out port ) && port > 0 && port <= System.Net.IPEndPoint.MaxPort )
      {
        // Clearing before adding leaves each collection holding exactly the one accepted value at
        // index 0.
        hostNames.Clear();
        ports.Clear();
        hostNames.Add(host);
        ports.Add(port);
        DialogResult = DialogResult.OK;
      }
      else
      {
        DialogResult = DialogResult.Cancel;
      }
    }

    private void OnCancelButtonClick(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

  }
}
