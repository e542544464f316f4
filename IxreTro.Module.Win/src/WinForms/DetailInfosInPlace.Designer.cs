namespace IxreTro.Module.Win.WinForms {
    public partial class DetailInfosInPlace {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboRissklasse = new System.Windows.Forms.ComboBox();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.lblPictureDisplayName = new DevExpress.XtraEditors.LabelControl();
            this.memo = new DevExpress.XtraEditors.MemoEdit();
            this.checkReport = new DevExpress.XtraEditors.CheckEdit();
            this.txtExtBildNr = new DevExpress.XtraEditors.TextEdit();
            this.lblExtBildNr = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.memo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkReport.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExtBildNr.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.labelControl2.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl2.Location = new System.Drawing.Point(3, 88);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(73, 21);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Rissklasse:";
            // 
            // comboRissklasse
            // 
            this.comboRissklasse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRissklasse.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.comboRissklasse.FormattingEnabled = true;
            this.comboRissklasse.Location = new System.Drawing.Point(156, 86);
            this.comboRissklasse.Name = "comboRissklasse";
            this.comboRissklasse.Size = new System.Drawing.Size(239, 29);
            this.comboRissklasse.TabIndex = 3;
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.labelControl4.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl4.Location = new System.Drawing.Point(3, 130);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(100, 21);
            this.labelControl4.TabIndex = 4;
            this.labelControl4.Text = "Bemerkungen:";
            // 
            // lblPictureDisplayName
            // 
            this.lblPictureDisplayName.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lblPictureDisplayName.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.lblPictureDisplayName.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblPictureDisplayName.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblPictureDisplayName.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblPictureDisplayName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblPictureDisplayName.Location = new System.Drawing.Point(3, -1);
            this.lblPictureDisplayName.Name = "lblPictureDisplayName";
            this.lblPictureDisplayName.Size = new System.Drawing.Size(392, 46);
            this.lblPictureDisplayName.TabIndex = 1;
            // 
            // memo
            // 
            this.memo.Location = new System.Drawing.Point(3, 157);
            this.memo.Name = "memo";
            this.memo.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.memo.Properties.Appearance.Options.UseFont = true;
            this.memo.Size = new System.Drawing.Size(392, 144);
            this.memo.TabIndex = 5;
            // 
            // checkReport
            // 
            this.checkReport.Location = new System.Drawing.Point(3, 51);
            this.checkReport.Name = "checkReport";
            this.checkReport.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.checkReport.Properties.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.checkReport.Properties.Appearance.Options.UseFont = true;
            this.checkReport.Properties.Appearance.Options.UseForeColor = true;
            this.checkReport.Properties.AppearanceDisabled.ForeColor = System.Drawing.Color.Gray;
            this.checkReport.Properties.AppearanceDisabled.Options.UseForeColor = true;
            this.checkReport.Properties.Caption = "In Bericht ausgeben:";
            this.checkReport.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.checkReport.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.checkReport.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.checkReport.Size = new System.Drawing.Size(169, 25);
            this.checkReport.TabIndex = 6;
            this.checkReport.Visible = false;
            // 
            // txtExtBildNr
            // 
            this.txtExtBildNr.EditValue = "";
            this.txtExtBildNr.Location = new System.Drawing.Point(157, 318);
            this.txtExtBildNr.Name = "txtExtBildNr";
            this.txtExtBildNr.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.txtExtBildNr.Properties.Appearance.Options.UseFont = true;
            this.txtExtBildNr.Properties.AutoHeight = false;
            this.txtExtBildNr.Size = new System.Drawing.Size(238, 29);
            this.txtExtBildNr.TabIndex = 19;
            // 
            // lblExtBildNr
            // 
            this.lblExtBildNr.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblExtBildNr.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.lblExtBildNr.Location = new System.Drawing.Point(3, 320);
            this.lblExtBildNr.Name = "lblExtBildNr";
            this.lblExtBildNr.Size = new System.Drawing.Size(83, 21);
            this.lblExtBildNr.TabIndex = 18;
            this.lblExtBildNr.Text = "Ext. Bild-Nr.:";
            // 
            // DetailInfosInPlace
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtExtBildNr);
            this.Controls.Add(this.lblExtBildNr);
            this.Controls.Add(this.checkReport);
            this.Controls.Add(this.memo);
            this.Controls.Add(this.lblPictureDisplayName);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.comboRissklasse);
            this.Controls.Add(this.labelControl2);
            this.Name = "DetailInfosInPlace";
            this.Size = new System.Drawing.Size(400, 600);
            ((System.ComponentModel.ISupportInitialize)(this.memo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkReport.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExtBildNr.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.ComboBox comboRissklasse;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl lblPictureDisplayName;
        private DevExpress.XtraEditors.MemoEdit memo;
        private DevExpress.XtraEditors.CheckEdit checkReport;
        private DevExpress.XtraEditors.TextEdit txtExtBildNr;
        private DevExpress.XtraEditors.LabelControl lblExtBildNr;
    }
}
