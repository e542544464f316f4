namespace IxreTro.Module.Win.WinForms {
	partial class NewPictureForm {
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.btnCamera = new DevExpress.XtraEditors.SimpleButton();
			this.lblExt = new DevExpress.XtraEditors.LabelControl();
			this.lblExtDir = new DevExpress.XtraEditors.LabelControl();
			this.lstExtPictures = new System.Windows.Forms.ListBox();
			this.txtExtNumbers = new System.Windows.Forms.TextBox();
			this.btnExtPicture = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// btnCamera
			// 
			this.btnCamera.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
			this.btnCamera.Location = new System.Drawing.Point(12, 12);
			this.btnCamera.Name = "btnCamera";
			this.btnCamera.Size = new System.Drawing.Size(360, 60);
			this.btnCamera.TabIndex = 0;
			this.btnCamera.Text = "Kamera";
			this.btnCamera.Click += new System.EventHandler(this.btnCamera_Click);
			// 
			// lblExt
			// 
			this.lblExt.Location = new System.Drawing.Point(12, 88);
			this.lblExt.Name = "lblExt";
			this.lblExt.Size = new System.Drawing.Size(360, 16);
			this.lblExt.Text = "Externe Bilder aus dem Verzeichnis:";
			// 
			// lblExtDir
			// 
			this.lblExtDir.Location = new System.Drawing.Point(12, 106);
			this.lblExtDir.Name = "lblExtDir";
			this.lblExtDir.Size = new System.Drawing.Size(360, 16);
			// 
			// lstExtPictures
			// 
			this.lstExtPictures.Location = new System.Drawing.Point(12, 126);
			this.lstExtPictures.Name = "lstExtPictures";
			this.lstExtPictures.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstExtPictures.Size = new System.Drawing.Size(360, 120);
			this.lstExtPictures.TabIndex = 1;
			this.lstExtPictures.SelectedIndexChanged += new System.EventHandler(this.lstExtPictures_SelectedIndexChanged);
			// 
			// txtExtNumbers
			// 
			this.txtExtNumbers.Location = new System.Drawing.Point(12, 252);
			this.txtExtNumbers.Name = "txtExtNumbers";
			this.txtExtNumbers.Size = new System.Drawing.Size(360, 20);
			this.txtExtNumbers.TabIndex = 2;
			// 
			// btnExtPicture
			// 
			this.btnExtPicture.Location = new System.Drawing.Point(12, 280);
			this.btnExtPicture.Name = "btnExtPicture";
			this.btnExtPicture.Size = new System.Drawing.Size(175, 40);
			this.btnExtPicture.TabIndex = 3;
			this.btnExtPicture.Text = "Externe Bilder";
			this.btnExtPicture.Click += new System.EventHandler(this.btnExtPicture_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(197, 280);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(175, 40);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Abbrechen";
			// 
			// NewPictureForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(384, 332);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnExtPicture);
			this.Controls.Add(this.txtExtNumbers);
			this.Controls.Add(this.lstExtPictures);
			this.Controls.Add(this.lblExtDir);
			this.Controls.Add(this.lblExt);
			this.Controls.Add(this.btnCamera);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "NewPictureForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Neues Bild";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		protected DevExpress.XtraEditors.SimpleButton btnCamera;
		protected DevExpress.XtraEditors.LabelControl lblExt;
		protected DevExpress.XtraEditors.LabelControl lblExtDir;
		protected System.Windows.Forms.ListBox lstExtPictures;
		protected System.Windows.Forms.TextBox txtExtNumbers;
		protected DevExpress.XtraEditors.SimpleButton btnExtPicture;
		protected DevExpress.XtraEditors.SimpleButton btnCancel;
	}
}
