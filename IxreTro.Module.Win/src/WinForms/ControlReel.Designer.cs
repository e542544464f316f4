namespace IxreTro.Module.Win.WinForms {
    partial class ControlReel {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.scrollable = new DevExpress.XtraEditors.XtraScrollableControl();
            this.SuspendLayout();
            // 
            // scrollable
            // 
            this.scrollable.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.scrollable.Appearance.Options.UseBackColor = true;
            this.scrollable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollable.Location = new System.Drawing.Point(0, 0);
            this.scrollable.LookAndFeel.SkinName = "Office 2013";
            this.scrollable.LookAndFeel.UseDefaultLookAndFeel = false;
            this.scrollable.Name = "scrollable";
            this.scrollable.Size = new System.Drawing.Size(181, 180);
            this.scrollable.TabIndex = 0;
            // 
            // ControlReel
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.scrollable);
            this.Name = "ControlReel";
            this.Size = new System.Drawing.Size(181, 180);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.XtraScrollableControl scrollable;
    }
}
