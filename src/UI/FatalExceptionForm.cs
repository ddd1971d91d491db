/*
 * Error window that shows an exception's message and stack traces in read-only boxes, with one
 * button that copies both to the clipboard and one that closes the window. With ControlBox off,
 * the OK button is the window's only shown close control.
 */
using System;
using System.Windows.Forms;

namespace PrivaLia.AppClient.UI
{
  public class FatalExceptionForm : Form
  {
    public FatalExceptionForm(Exception e)
    {
      InitializeComponent();

      okButton.Click += OnOKButtonClick;

      clipboardButton.Click += OnClipboardButtonClick;

      errorMessageTextBox.Text = e.Message;

      // A never-thrown exception has a null StackTrace, which leaves the box empty.
      stackTraceTextBox.Text = FormatStackTrace(e);
    }

    private string FormatStackTrace(Exception e)
    {
      string stackTrace;

      // Only one level of inner exception is shown, as outer trace, blank line, inner trace; the
      // inner message and deeper inner exceptions are left out.
      if (e.InnerException != null)
        stackTrace = string.Format("{0}{1}{1}{2}", e.StackTrace, Environment.NewLine, e.InnerException.StackTrace);
      else
        stackTrace = e.StackTrace;

      return stackTrace;
    }


    private void OnClipboardButtonClick(object sender, EventArgs e)
    {
      // Message and traces are separated by a blank line, the same layout FormatStackTrace uses,
      // so the text always holds at least two line breaks and is never empty, which SetText would
      // reject.
      string text = string.Format("{0}{1}{1}{2}", errorMessageTextBox.Text, Environment.NewLine, stackTraceTextBox.Text);

      Clipboard.SetText(text);
    }

    private void OnOKButtonClick(object sender, EventArgs e)
    {
      Close();
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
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
      this.stackTraceTextBox = new System.Windows.Forms.TextBox();
      this.errorMessageTextBox = new System.Windows.Forms.TextBox();
      this.errorLabel = new System.Windows.Forms.Label();
      this.clipboardButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // stackTraceTextBox
      // 
      this.stackTraceTextBox.Location = new System.Drawing.Point(12, 38);
      this.stackTraceTextBox.Multiline = true;
      this.stackTraceTextBox.Name = "stackTraceTextBox";
      this.stackTraceTextBox.ReadOnly = true;
      this.stackTraceTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.stackTraceTextBox.Size = new System.Drawing.Size(445, 368);
      this.stackTraceTextBox.TabIndex = 0;
      // 
      // errorMessageTextBox
      // 
      this.errorMessageTextBox.Location = new System.Drawing.Point(90, 12);
      this.errorMessageTextBox.Name = "errorMessageTextBox";
      this.errorMessageTextBox.ReadOnly = true;
      this.errorMessageTextBox.Size = new System.Drawing.Size(367, 20);
      this.errorMessageTextBox.TabIndex = 1;
      // 
      // errorLabel
      // 
      this.errorLabel.AutoSize = true;
      this.errorLabel.Location = new System.Drawing.Point(6, 15);
      this.errorLabel.Name = "errorLabel";
      this.errorLabel.Size = new System.Drawing.Size(78, 13);
      this.errorLabel.TabIndex = 2;
      this.errorLabel.Text = "Error Message:";
      // 
      // clipboardButton
      // 
      this.clipboardButton.Location = new System.Drawing.Point(221, 413);
      this.clipboardButton.Name = "clipboardButton";
      this.clipboardButton.Size = new System.Drawing.Size(115, 23);
      this.clipboardButton.TabIndex = 3;
      this.clipboardButton.Text = "Save To Clipboard";
      this.clipboardButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      this.okButton.Location = new System.Drawing.Point(342, 413);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(115, 23);
      this.okButton.TabIndex = 4;
      this.okButton.Text = "OK";
      this.okButton.UseVisualStyleBackColor = true;
      // 
      // FatalExceptionForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(466, 444);
      this.ControlBox = false;
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.clipboardButton);
      this.Controls.Add(this.errorLabel);
      this.Controls.Add(this.errorMessageTextBox);
      this.Controls.Add(this.stackTraceTextBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "FatalExceptionForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.Text = "Unhandled Exception";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TextBox stackTraceTextBox;
    private System.Windows.Forms.TextBox errorMessageTextBox;
    private System.Windows.Forms.Label errorLabel;
    private System.Windows.Forms.Button clipboardButton;
    private System.Windows.Forms.Button okButton;
  }
}
