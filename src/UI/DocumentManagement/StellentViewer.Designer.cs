namespace PrivaLia.AppClient.UI.DocumentManagement
{
    partial class StellentViewer
    {
        private System.ComponentModel.IContainer components = null;

        private AxStellent.IBPM.Interop.Imaging.Controls.AxOptPage pageClass = new AxStellent.IBPM.Interop.Imaging.Controls.AxOptPage();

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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "Oracle IPM Viewer";
            this.Size = new System.Drawing.Size(500, 500);
            this.ShowIcon = false;
            this.MinimizeBox = false;

            this.pageClass.Location = new System.Drawing.Point(0, 0);
            this.pageClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageClass.Name = "viewer";
            this.pageClass.Size = new System.Drawing.Size(696, 552);
            this.pageClass.TabIndex = 1;

            this.Controls.Add(this.pageClass);
        }
    }
}
