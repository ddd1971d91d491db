/*
 * Lets the signed-in user change their password. The constructor builds the controls, puts the
 * user's name in the title and wires the OK and Cancel buttons. The OK handler checks the fields,
 * compares password hashes and, if no check failed, asks PrivaLiaAppClient.ChangePassword to
 * update the password. The text of passwordErrorLbl serves both as the message shown and as the
 * flag that stops the update. Pressing Enter in any edit box runs the same handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.Utility;
using PrivaLia.WinFormCore;

namespace PrivaLia.AppClient.UI
{
	public class ChangePasswordDlg : Form
	{
		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public ChangePasswordDlg()
		{
			InitializeComponent();

			// The title resource is formatted with the current user's name.
			Text = Resource.String("ChangePasswordDlg.Title", CVEngine.Instance.CurrentUser.Name);

			InitializeControlPanel();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Configures the DialogButtonPanel works with this class
		/// </summary>
		private void InitializeControlPanel()
		{
			// Remove unneeded buttons
			dlgControlPanel.HelpButton.Visible = false;
			// With Help and Apply hidden, only OK and Cancel stay on the panel.
			dlgControlPanel.ApplyButton.Visible = false;

			// Wire event handlers
			dlgControlPanel.OKButton.Click += new EventHandler(OnOKButtonClick);
			dlgControlPanel.CancelButton.Click += new EventHandler(OnCancelButtonClick);
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Event Handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnOKButtonClick(object sender, EventArgs e)
		{
			// Clearing the label first matters because its text is the error flag: each failed
			// check writes a message into it, and the update runs only if it is still empty.
			passwordErrorLbl.Visible = false;
			passwordErrorLbl.Text = string.Empty;

			if (StringEval.HasValue(oldPasswordEdit.Text)&&
				StringEval.HasValue(newPasswordEdit.Text) &&
				StringEval.HasValue(confirmNewPasswordEdit.Text) )
			{
				string name     = CVEngine.Instance.CurrentUser.Name;
				string currHash = CVEngine.Instance.CurrentUser.PasswordHash;
				// Both hashes are built from the user name plus the typed text, so the old
				// password is checked by comparing hashes with the stored PasswordHash.
				string testHash = AccountManager.HashPW(name, oldPasswordEdit.Text);
				string newHash  = AccountManager.HashPW(name, newPasswordEdit.Text);

				// For AD users the old-password and confirmation checks are skipped. The
				// same-as-current and rule checks below still run.
				if (!CVEngine.Instance.CurrentUser.IsADUser)
				{
					// current and old must match
					if (testHash.CompareTo(currHash) != 0)
					{
						passwordErrorLbl.Text = Resource.String("ChangePasswordDlg.Error.IncorrectOld");
					}
					// check new and confirm new
					else if (!String.Equals(newPasswordEdit.Text,confirmNewPasswordEdit.Text))
					{
						passwordErrorLbl.Text = Resource.String("ChangePasswordDlg.Error.Match");
					}
				}
				// verify that the new password is different from old
				if (currHash.CompareTo(newHash) == 0)
				{
					// This is a separate if rather than an else-if, so its message replaces any
					// message from the block above. For example, a wrong old password plus a
					// rule-breaking new one shows only the rule error.
					passwordErrorLbl.Text = Resource.String("ChangePasswordDlg.Error.OldSameAsNew");
				}
				// verify that the new password conforms to password rules
				else if (!AccountManager.ValidatePassword(name, newPasswordEdit.Text))
				{
					passwordErrorLbl.Text = Resource.String("ChangePasswordDlg.Error.NotValid");
				}

				// should we continue???
				if (StringEval.IsEmpty(passwordErrorLbl.Text))
				{
					// now update the database...
					string response = PrivaLiaAppClient.ChangePassword(oldPasswordEdit.Text, newPasswordEdit.Text);

					// if response is error, put it in the passwordErrorLbl
					if (StringEval.IsEmpty(response))
					{
						// Setting DialogResult closes the modal dialog. This happens only when
						// ChangePassword returns an empty response.
						DialogResult = DialogResult.OK;
					}
					else
					{
						// A non-empty response becomes the error text, so the dialog stays open
						// and shows it.
						passwordErrorLbl.Text = response;
					}
				}
			}
			else
			{
				passwordErrorLbl.Text = Resource.String("ChangePasswordDlg.Error.Blank");
			}

			// now show the label if there are any errors
			if (StringEval.HasValue(passwordErrorLbl.Text))
			{
				passwordErrorLbl.Visible = true;		
			}
		}

		/// <summary>
		/// Event Handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void OnEditKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
				// Pressing Enter in an edit box runs the same checks as clicking OK.
				OnOKButtonClick(sender, e);
			}
		}

		#endregion
			
		#region Auto-generated Code


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dlgControlPanel            = new PrivaLia.WinFormCore.HorizontalDlgControlPanel();
			this.oldPasswordLbl             = new System.Windows.Forms.Label();
			this.oldPasswordEdit            = new System.Windows.Forms.TextBox();
			this.newPasswordEdit            = new System.Windows.Forms.TextBox();
			this.newPasswordLbl             = new System.Windows.Forms.Label();
			this.confirmNewPasswordEdit     = new System.Windows.Forms.TextBox();
			this.confirmNewPasswordLbl      = new System.Windows.Forms.Label();
			this.caseSensitiveLbl           = new System.Windows.Forms.Label();
			this.passwordErrorLbl			= new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// dlgControlPanel
			// 
			this.dlgControlPanel.BackColor = System.Drawing.Color.Transparent;
			this.dlgControlPanel.Location = new System.Drawing.Point(138, 169);
			this.dlgControlPanel.Name = "dlgControlPanel";
			this.dlgControlPanel.Size = new System.Drawing.Size(168, 32);
			this.dlgControlPanel.TabIndex = 7;
			// 
			// oldPasswordLbl
			// 
			this.oldPasswordLbl.Location = new System.Drawing.Point(8, 32);
			this.oldPasswordLbl.Name = "oldPasswordLbl";
			this.oldPasswordLbl.Size = new System.Drawing.Size(96, 24);
			this.oldPasswordLbl.TabIndex = 1;
			this.oldPasswordLbl.Text = "Old Password:";
			// 
			// oldPasswordEdit
			// 
			this.oldPasswordEdit.Location = new System.Drawing.Point(138, 32);
			this.oldPasswordEdit.Name = "oldPasswordEdit";
			this.oldPasswordEdit.PasswordChar = '*';
			this.oldPasswordEdit.Size = new System.Drawing.Size(168, 20);
			this.oldPasswordEdit.TabIndex = 2;
			this.oldPasswordEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEditKeyDown);
			// 
			// newPasswordEdit
			// 
			this.newPasswordEdit.Location = new System.Drawing.Point(138, 59);
			this.newPasswordEdit.Name = "newPasswordEdit";
			this.newPasswordEdit.PasswordChar = '*';
			this.newPasswordEdit.Size = new System.Drawing.Size(168, 20);
			this.newPasswordEdit.TabIndex = 4;
			this.newPasswordEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEditKeyDown);
			// 
			// newPasswordLbl
			// 
			this.newPasswordLbl.Location = new System.Drawing.Point(8, 59);
			this.newPasswordLbl.Name = "newPasswordLbl";
			this.newPasswordLbl.Size = new System.Drawing.Size(96, 24);
			this.newPasswordLbl.TabIndex = 3;
			this.newPasswordLbl.Text = "New Password:";
			// 
			// confirmNewPasswordEdit
			// 
			this.confirmNewPasswordEdit.Location = new System.Drawing.Point(138, 85);
			this.confirmNewPasswordEdit.Name = "confirmNewPasswordEdit";
			this.confirmNewPasswordEdit.PasswordChar = '*';
			this.confirmNewPasswordEdit.Size = new System.Drawing.Size(168, 20);
			this.confirmNewPasswordEdit.TabIndex = 6;
			this.confirmNewPasswordEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnEditKeyDown);
			// 
			// confirmNewPasswordLbl
			// 
			this.confirmNewPasswordLbl.Location = new System.Drawing.Point(8, 85);
			this.confirmNewPasswordLbl.Name = "confirmNewPasswordLbl";
			this.confirmNewPasswordLbl.Size = new System.Drawing.Size(131, 24);
			this.confirmNewPasswordLbl.TabIndex = 5;
			this.confirmNewPasswordLbl.Text = "Confirm New Password:";
			// 
			// caseSensitiveLbl
			// 
			this.caseSensitiveLbl.Location = new System.Drawing.Point(8, 5);
			this.caseSensitiveLbl.Name = "caseSensitiveLbl";
			this.caseSensitiveLbl.Size = new System.Drawing.Size(298, 24);
			this.caseSensitiveLbl.TabIndex = 8;
			this.caseSensitiveLbl.Text = "Note: Passwords are CASE Sensitive!";
			// 
			// passwordErrorLbl
			// 
			this.passwordErrorLbl.ForeColor = System.Drawing.Color.Red;
			this.passwordErrorLbl.Location = new System.Drawing.Point(8, 108);
			this.passwordErrorLbl.Name = "passwordErrorLbl";
			this.passwordErrorLbl.Size = new System.Drawing.Size(298, 58);
			this.passwordErrorLbl.TabIndex = 9;
			this.passwordErrorLbl.Visible = false;
			// 
			// ChangePasswordDlg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(315, 213);
			this.ControlBox = false;
			this.Controls.Add(this.passwordErrorLbl);
			this.Controls.Add(this.caseSensitiveLbl);
			this.Controls.Add(this.confirmNewPasswordEdit);
			this.Controls.Add(this.confirmNewPasswordLbl);
			this.Controls.Add(this.newPasswordEdit);
			this.Controls.Add(this.newPasswordLbl);
			this.Controls.Add(this.oldPasswordEdit);
			this.Controls.Add(this.oldPasswordLbl);
			this.Controls.Add(this.dlgControlPanel);
			this.Name = "ChangePasswordDlg";
			this.ResumeLayout(false);
			this.PerformLayout();

		}



		#endregion

		#region Member Variables

		private System.ComponentModel.Container components = null;

		private Label oldPasswordLbl;

		private TextBox oldPasswordEdit;

		private TextBox newPasswordEdit;

		private Label newPasswordLbl;

		private TextBox confirmNewPasswordEdit;

		private Label confirmNewPasswordLbl;

		private PrivaLia.WinFormCore.HorizontalDlgControlPanel dlgControlPanel;

		private Label caseSensitiveLbl;

		private Label passwordErrorLbl;

		#endregion
	}
}
