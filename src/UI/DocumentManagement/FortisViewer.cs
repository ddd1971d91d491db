/*
 * A form that hosts one ActiveX viewer control docked to fill its whole client area. The control's
 * saved state is loaded from the form's resources while the form is built. Callers reach the
 * control through MagView to drive it, so the form itself adds no viewing logic.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using PrivaLia.Utility;

namespace PrivaLia.AppClient.UI.DocumentManagement
{
	/// <summary>
	/// Form hosting the Fortis document viewer control.
	/// </summary>
	public class FortisViewer : System.Windows.Forms.Form
	{ 
		// The Designer members.
		private System.ComponentModel.IContainer components;
		private AxMAGVIEWLib.AxMagView axMagView;
		/// <summary>
		/// Returns the same control instance that InitializeComponent created, so it is usable only
		/// after construction.
		/// </summary>
		public AxMAGVIEWLib.AxMagView MagView
		{
			get
			{
				return this.axMagView;
			}
		}

		/// <summary>
		/// The default constructor.
		/// </summary>
		public FortisViewer()
		{
			InitializeComponent();
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null ) components.Dispose();
			}
			base.Dispose( disposing );
		}

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (FortisViewer));
        this.axMagView = new AxMAGVIEWLib.AxMagView();
        ((System.ComponentModel.ISupportInitialize)(this.axMagView)).BeginInit();
        this.SuspendLayout();
        // 
        // axMagView
        // 
        this.axMagView.Dock = System.Windows.Forms.DockStyle.Fill;
        this.axMagView.Enabled = true;
        this.axMagView.Location = new System.Drawing.Point(0, 0);
        this.axMagView.Name = "axMagView";
        this.axMagView.OcxState = ((System.Windows.Forms.AxHost.State) (resources.GetObject("axMagView.OcxState")));
        this.axMagView.Size = new System.Drawing.Size(612, 567);
        this.axMagView.TabIndex = 0;
        // 
        // FortisViewer
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(612, 567);
        this.Controls.Add(this.axMagView);
        this.MinimizeBox = false;
        this.Name = "FortisViewer";
        this.ShowIcon = false;
        this.Text = "Fortis Document Viewer";
        ((System.ComponentModel.ISupportInitialize)(this.axMagView)).EndInit();
        this.ResumeLayout(false);
        }
		#endregion
	}
}
