namespace PrivaLia.AppClient.UI
{
    partial class TestConnectionPerformance
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestConnectionPerformance));
            this.okButton = new Syncfusion.Windows.Forms.ButtonAdv();
            this.labelTestOne = new System.Windows.Forms.Label();
            this.labelTestTwo = new System.Windows.Forms.Label();
            this.progressBarTestOne = new System.Windows.Forms.ProgressBar();
            this.progressBarTestTwo = new System.Windows.Forms.ProgressBar();
            this.buttonTest = new Syncfusion.Windows.Forms.ButtonAdv();
            this.linkLabelTechnicalSupport = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.backgroundWorkerTestOne = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerTestTwo = new System.ComponentModel.BackgroundWorker();
            this.labelTimeSpanTestOne = new System.Windows.Forms.Label();
            this.labelTimeSpanTestTwo = new System.Windows.Forms.Label();
            this.labelTimeSpanTestThree = new System.Windows.Forms.Label();
            this.progressBarTestThree = new System.Windows.Forms.ProgressBar();
            this.label5 = new System.Windows.Forms.Label();
            this.backgroundWorkerTestThree = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBoxTechnicalSupport = new System.Windows.Forms.GroupBox();
            this.groupBoxPerformanceTest = new System.Windows.Forms.GroupBox();
            this.panel1.SuspendLayout();
            this.groupBoxTechnicalSupport.SuspendLayout();
            this.groupBoxPerformanceTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2000;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.okButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.okButton.Location = new System.Drawing.Point(457, 258);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.TabStop = false;
            this.okButton.Text = "Close";
            this.okButton.UseVisualStyle = false;
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // labelTestOne
            // 
            this.labelTestOne.AutoSize = true;
            this.labelTestOne.BackColor = System.Drawing.SystemColors.Control;
            this.labelTestOne.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTestOne.Location = new System.Drawing.Point(21, 18);
            this.labelTestOne.Name = "labelTestOne";
            this.labelTestOne.Size = new System.Drawing.Size(121, 13);
            this.labelTestOne.TabIndex = 3;
            this.labelTestOne.Text = "Application Server: ";
            // 
            // labelTestTwo
            // 
            this.labelTestTwo.AutoSize = true;
            this.labelTestTwo.BackColor = System.Drawing.SystemColors.Control;
            this.labelTestTwo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTestTwo.Location = new System.Drawing.Point(21, 42);
            this.labelTestTwo.Name = "labelTestTwo";
            this.labelTestTwo.Size = new System.Drawing.Size(128, 13);
            this.labelTestTwo.TabIndex = 4;
            this.labelTestTwo.Text = "Management Server:";
            // 
            // progressBarTestOne
            // 
            this.progressBarTestOne.Location = new System.Drawing.Point(150, 18);
            this.progressBarTestOne.Name = "progressBarTestOne";
            this.progressBarTestOne.Size = new System.Drawing.Size(156, 13);
            this.progressBarTestOne.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarTestOne.TabIndex = 5;
            this.progressBarTestOne.Value = 100;
            // 
            // progressBarTestTwo
            // 
            this.progressBarTestTwo.Location = new System.Drawing.Point(150, 42);
            this.progressBarTestTwo.Name = "progressBarTestTwo";
            this.progressBarTestTwo.Size = new System.Drawing.Size(156, 13);
            this.progressBarTestTwo.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarTestTwo.TabIndex = 6;
            this.progressBarTestTwo.Value = 100;
            // 
            // buttonTest
            // 
            this.buttonTest.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Metro;
            this.buttonTest.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.buttonTest.BorderStyleAdv = Syncfusion.Windows.Forms.ButtonAdvBorderStyle.Flat;
            this.buttonTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonTest.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonTest.Image = ((System.Drawing.Image)(resources.GetObject("buttonTest.Image")));
            this.buttonTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonTest.Location = new System.Drawing.Point(1, 20);
            this.buttonTest.Margin = new System.Windows.Forms.Padding(0);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(173, 34);
            this.buttonTest.TabIndex = 7;
            this.buttonTest.Text = "Run performance test";
            this.buttonTest.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonTest.UseVisualStyle = false;
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.OnClickbuttonTest);
            // 
            // linkLabelTechnicalSupport
            // 
            this.linkLabelTechnicalSupport.AutoSize = true;
            this.linkLabelTechnicalSupport.BackColor = System.Drawing.SystemColors.Control;
            this.linkLabelTechnicalSupport.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabelTechnicalSupport.Location = new System.Drawing.Point(63, 30);
            this.linkLabelTechnicalSupport.Name = "linkLabelTechnicalSupport";
            this.linkLabelTechnicalSupport.Size = new System.Drawing.Size(193, 13);
            this.linkLabelTechnicalSupport.TabIndex = 8;
            this.linkLabelTechnicalSupport.TabStop = true;
            this.linkLabelTechnicalSupport.Text = "Support@SoftwareVendor.example";
            this.linkLabelTechnicalSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClickedLinkLabelTechnicalSupport);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.Control;
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(21, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Email:";
            // 
            // backgroundWorkerTestOne
            // 
            this.backgroundWorkerTestOne.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnDoWorkBackgroundWorkerTestOne);
            this.backgroundWorkerTestOne.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnRunWorkerCompletedBackgroundWorkerTestOne);
            // 
            // backgroundWorkerTestTwo
            // 
            this.backgroundWorkerTestTwo.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnDoWorkBackgroundWorkerTestTwo);
            this.backgroundWorkerTestTwo.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnRunWorkerCompletedBackgroundWorkerTestTwo);
            // 
            // labelTimeSpanTestOne
            // 
            this.labelTimeSpanTestOne.AutoSize = true;
            this.labelTimeSpanTestOne.BackColor = System.Drawing.SystemColors.Control;
            this.labelTimeSpanTestOne.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeSpanTestOne.Location = new System.Drawing.Point(147, 18);
            this.labelTimeSpanTestOne.Name = "labelTimeSpanTestOne";
            this.labelTimeSpanTestOne.Size = new System.Drawing.Size(34, 13);
            this.labelTimeSpanTestOne.TabIndex = 10;
            this.labelTimeSpanTestOne.Text = "label";
            // 
            // labelTimeSpanTestTwo
            // 
            this.labelTimeSpanTestTwo.AutoSize = true;
            this.labelTimeSpanTestTwo.BackColor = System.Drawing.SystemColors.Control;
            this.labelTimeSpanTestTwo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeSpanTestTwo.Location = new System.Drawing.Point(147, 42);
            this.labelTimeSpanTestTwo.Name = "labelTimeSpanTestTwo";
            this.labelTimeSpanTestTwo.Size = new System.Drawing.Size(34, 13);
            this.labelTimeSpanTestTwo.TabIndex = 11;
            this.labelTimeSpanTestTwo.Text = "label";
            // 
            // labelTimeSpanTestThree
            // 
            this.labelTimeSpanTestThree.AutoSize = true;
            this.labelTimeSpanTestThree.BackColor = System.Drawing.SystemColors.Control;
            this.labelTimeSpanTestThree.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTimeSpanTestThree.Location = new System.Drawing.Point(147, 69);
            this.labelTimeSpanTestThree.Name = "labelTimeSpanTestThree";
            this.labelTimeSpanTestThree.Size = new System.Drawing.Size(34, 13);
            this.labelTimeSpanTestThree.TabIndex = 20;
            this.labelTimeSpanTestThree.Text = "label";
            // 
            // progressBarTestThree
            // 
            this.progressBarTestThree.Location = new System.Drawing.Point(150, 69);
            this.progressBarTestThree.Name = "progressBarTestThree";
            this.progressBarTestThree.Size = new System.Drawing.Size(156, 13);
            this.progressBarTestThree.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBarTestThree.TabIndex = 19;
            this.progressBarTestThree.Value = 100;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.SystemColors.Control;
            this.label5.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(21, 69);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(109, 13);
            this.label5.TabIndex = 18;
            this.label5.Text = "Database Server:";
            // 
            // backgroundWorkerTestThree
            // 
            this.backgroundWorkerTestThree.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnDoWorkbackgroundWorkerTestThree);
            this.backgroundWorkerTestThree.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnRunWorkerCompletedbackgroundWorkerTestThree);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.Controls.Add(this.buttonTest);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(175, 295);
            this.panel1.TabIndex = 22;
            // 
            // groupBoxTechnicalSupport
            // 
            this.groupBoxTechnicalSupport.Controls.Add(this.label1);
            this.groupBoxTechnicalSupport.Controls.Add(this.linkLabelTechnicalSupport);
            this.groupBoxTechnicalSupport.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxTechnicalSupport.ForeColor = System.Drawing.Color.Black;
            this.groupBoxTechnicalSupport.Location = new System.Drawing.Point(188, 133);
            this.groupBoxTechnicalSupport.Name = "groupBoxTechnicalSupport";
            this.groupBoxTechnicalSupport.Size = new System.Drawing.Size(313, 63);
            this.groupBoxTechnicalSupport.TabIndex = 23;
            this.groupBoxTechnicalSupport.TabStop = false;
            this.groupBoxTechnicalSupport.Text = "Technical Support";
            // 
            // groupBoxPerformanceTest
            // 
            this.groupBoxPerformanceTest.Controls.Add(this.labelTestOne);
            this.groupBoxPerformanceTest.Controls.Add(this.labelTestTwo);
            this.groupBoxPerformanceTest.Controls.Add(this.labelTimeSpanTestThree);
            this.groupBoxPerformanceTest.Controls.Add(this.progressBarTestThree);
            this.groupBoxPerformanceTest.Controls.Add(this.labelTimeSpanTestOne);
            this.groupBoxPerformanceTest.Controls.Add(this.label5);
            this.groupBoxPerformanceTest.Controls.Add(this.labelTimeSpanTestTwo);
            this.groupBoxPerformanceTest.Controls.Add(this.progressBarTestTwo);
            this.groupBoxPerformanceTest.Controls.Add(this.progressBarTestOne);
            this.groupBoxPerformanceTest.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBoxPerformanceTest.ForeColor = System.Drawing.Color.Black;
            this.groupBoxPerformanceTest.Location = new System.Drawing.Point(188, 20);
            this.groupBoxPerformanceTest.Name = "groupBoxPerformanceTest";
            this.groupBoxPerformanceTest.Size = new System.Drawing.Size(313, 96);
            this.groupBoxPerformanceTest.TabIndex = 24;
            this.groupBoxPerformanceTest.TabStop = false;
            this.groupBoxPerformanceTest.Text = "Performance Test";
            // 
            // TestConnectionPerformance
            // 
            this.AcceptButton = this.buttonTest;
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 15);
            this.ClientSize = new System.Drawing.Size(544, 293);
            this.Controls.Add(this.groupBoxPerformanceTest);
            this.Controls.Add(this.groupBoxTechnicalSupport);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okButton);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(550, 325);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(550, 325);
            this.Name = "TestConnectionPerformance";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Performance Diagnostics";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.OnLoadTestConnectionPerformance);
            this.panel1.ResumeLayout(false);
            this.groupBoxTechnicalSupport.ResumeLayout(false);
            this.groupBoxTechnicalSupport.PerformLayout();
            this.groupBoxPerformanceTest.ResumeLayout(false);
            this.groupBoxPerformanceTest.PerformLayout();
            this.ResumeLayout(false);
        }

        private Syncfusion.Windows.Forms.ButtonAdv okButton;
        private System.Windows.Forms.Label labelTestOne;
        private System.Windows.Forms.Label labelTestTwo;
        private System.Windows.Forms.ProgressBar progressBarTestOne;
        private System.Windows.Forms.ProgressBar progressBarTestTwo;
        private Syncfusion.Windows.Forms.ButtonAdv buttonTest;
        private System.Windows.Forms.LinkLabel linkLabelTechnicalSupport;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.BackgroundWorker backgroundWorkerTestOne;
        private System.ComponentModel.BackgroundWorker backgroundWorkerTestTwo;
        private System.Windows.Forms.Label labelTimeSpanTestOne;
        private System.Windows.Forms.Label labelTimeSpanTestTwo;
        private System.Windows.Forms.Label labelTimeSpanTestThree;
        private System.Windows.Forms.ProgressBar progressBarTestThree;
        private System.Windows.Forms.Label label5;
        private System.ComponentModel.BackgroundWorker backgroundWorkerTestThree;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBoxTechnicalSupport;
        private System.Windows.Forms.GroupBox groupBoxPerformanceTest;
    }
}
