namespace IxreTro.Module.Win.WinForms
{
    partial class MainForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.transitionManager = new DevExpress.Utils.Animation.TransitionManager(this.components);
            this.splitRoot = new DevExpress.XtraEditors.SplitContainerControl();
            this.picKeyboard = new System.Windows.Forms.PictureBox();
            this.lblAuftragsbezeichnung = new DevExpress.XtraEditors.LabelControl();
            this.picCloseButton = new System.Windows.Forms.PictureBox();
            this.labelPictures = new DevExpress.XtraEditors.LabelControl();
            this.splitMainContent = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitPictures = new DevExpress.XtraEditors.SplitContainerControl();
            this.controlReel = new IxreTro.Module.Win.WinForms.ControlReel();
            this.btnNewPicture = new DevExpress.XtraEditors.SimpleButton();
            this.splitDetailPictures = new DevExpress.XtraEditors.SplitContainerControl();
            this.splitMetaInfos = new DevExpress.XtraEditors.SplitContainerControl();
            this.pictureInfos = new IxreTro.Module.Win.WinForms.PictureInfosInPlace();
            this.detailInfos = new IxreTro.Module.Win.WinForms.DetailInfosInPlace();
            this.btnBackUebersicht = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.splitTrashcan = new DevExpress.XtraEditors.SplitContainerControl();
            this.controlReelDetail = new IxreTro.Module.Win.WinForms.ControlReel();
            this.picTrashcan = new DevExpress.XtraEditors.PictureEdit();
            this.panel = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitRoot)).BeginInit();
            this.splitRoot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picKeyboard)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCloseButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMainContent)).BeginInit();
            this.splitMainContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitPictures)).BeginInit();
            this.splitPictures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitDetailPictures)).BeginInit();
            this.splitDetailPictures.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMetaInfos)).BeginInit();
            this.splitMetaInfos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitTrashcan)).BeginInit();
            this.splitTrashcan.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTrashcan.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // transitionManager
            // 
            this.transitionManager.FrameCount = 500;
            // 
            // splitRoot
            // 
            this.splitRoot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitRoot.Horizontal = false;
            this.splitRoot.IsSplitterFixed = true;
            this.splitRoot.Location = new System.Drawing.Point(0, 0);
            this.splitRoot.Name = "splitRoot";
            // 
            // splitRoot.Panel1
            // 
            this.splitRoot.Panel1.Controls.Add(this.picKeyboard);
            this.splitRoot.Panel1.Controls.Add(this.lblAuftragsbezeichnung);
            this.splitRoot.Panel1.Controls.Add(this.picCloseButton);
            this.splitRoot.Panel1.Controls.Add(this.labelPictures);
            this.splitRoot.Panel1.Text = "Panel1";
            // 
            // splitRoot.Panel2
            // 
            this.splitRoot.Panel2.Controls.Add(this.splitMainContent);
            this.splitRoot.Panel2.Text = "Panel2";
            this.splitRoot.Size = new System.Drawing.Size(992, 558);
            this.splitRoot.SplitterPosition = 90;
            this.splitRoot.TabIndex = 0;
            this.splitRoot.Text = "splitContainerControl1";
            // 
            // picKeyboard
            // 
            this.picKeyboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picKeyboard.Location = new System.Drawing.Point(916, 12);
            this.picKeyboard.Name = "picKeyboard";
            this.picKeyboard.Size = new System.Drawing.Size(64, 64);
            this.picKeyboard.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picKeyboard.TabIndex = 15;
            this.picKeyboard.TabStop = false;
            this.picKeyboard.Click += new System.EventHandler(this.picKeyboard_Click);
            // 
            // lblAuftragsbezeichnung
            // 
            this.lblAuftragsbezeichnung.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAuftragsbezeichnung.Appearance.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAuftragsbezeichnung.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.lblAuftragsbezeichnung.Appearance.Options.UseFont = true;
            this.lblAuftragsbezeichnung.Appearance.Options.UseForeColor = true;
            this.lblAuftragsbezeichnung.Appearance.Options.UseTextOptions = true;
            this.lblAuftragsbezeichnung.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.lblAuftragsbezeichnung.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblAuftragsbezeichnung.Location = new System.Drawing.Point(225, 53);
            this.lblAuftragsbezeichnung.Name = "lblAuftragsbezeichnung";
            this.lblAuftragsbezeichnung.Size = new System.Drawing.Size(764, 35);
            this.lblAuftragsbezeichnung.TabIndex = 7;
            this.lblAuftragsbezeichnung.Text = "Auftragsbezeichnung";
            this.lblAuftragsbezeichnung.Visible = false;
            // 
            // picCloseButton
            // 
            this.picCloseButton.Image = ((System.Drawing.Image)(resources.GetObject("picCloseButton.Image")));
            this.picCloseButton.Location = new System.Drawing.Point(0, 0);
            this.picCloseButton.Name = "picCloseButton";
            this.picCloseButton.Size = new System.Drawing.Size(48, 48);
            this.picCloseButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picCloseButton.TabIndex = 6;
            this.picCloseButton.TabStop = false;
            this.picCloseButton.Click += new System.EventHandler(this.picCloseButton_Click);
            // 
            // labelPictures
            // 
            this.labelPictures.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPictures.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPictures.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelPictures.Appearance.Options.UseFont = true;
            this.labelPictures.Appearance.Options.UseForeColor = true;
            this.labelPictures.Appearance.Options.UseTextOptions = true;
            this.labelPictures.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.labelPictures.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelPictures.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelPictures.Location = new System.Drawing.Point(4, 70);
            this.labelPictures.Name = "labelPictures";
            this.labelPictures.Size = new System.Drawing.Size(206, 20);
            this.labelPictures.TabIndex = 0;
            this.labelPictures.Text = "Übersichtsfotos";
            // 
            // splitMainContent
            // 
            this.splitMainContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMainContent.IsSplitterFixed = true;
            this.splitMainContent.Location = new System.Drawing.Point(0, 0);
            this.splitMainContent.Name = "splitMainContent";
            // 
            // splitMainContent.Panel1
            // 
            this.splitMainContent.Panel1.Controls.Add(this.splitPictures);
            this.splitMainContent.Panel1.Text = "Panel1";
            // 
            // splitMainContent.Panel2
            // 
            this.splitMainContent.Panel2.Controls.Add(this.splitDetailPictures);
            this.splitMainContent.Panel2.Text = "Panel2";
            this.splitMainContent.Size = new System.Drawing.Size(992, 464);
            this.splitMainContent.SplitterPosition = 221;
            this.splitMainContent.TabIndex = 0;
            this.splitMainContent.Text = "splitContainerControl1";
            // 
            // splitPictures
            // 
            this.splitPictures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitPictures.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitPictures.Horizontal = false;
            this.splitPictures.IsSplitterFixed = true;
            this.splitPictures.Location = new System.Drawing.Point(0, 0);
            this.splitPictures.Name = "splitPictures";
            // 
            // splitPictures.Panel1
            // 
            this.splitPictures.Panel1.Controls.Add(this.controlReel);
            this.splitPictures.Panel1.Text = "Panel1";
            // 
            // splitPictures.Panel2
            // 
            this.splitPictures.Panel2.Controls.Add(this.btnNewPicture);
            this.splitPictures.Panel2.Text = "Panel2";
            this.splitPictures.Size = new System.Drawing.Size(221, 464);
            this.splitPictures.SplitterPosition = 34;
            this.splitPictures.TabIndex = 0;
            this.splitPictures.Text = "splitContainerControl1";
            // 
            // controlReel
            // 
            this.controlReel.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.controlReel.Appearance.Options.UseBackColor = true;
            this.controlReel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlReel.Location = new System.Drawing.Point(0, 0);
            this.controlReel.Name = "controlReel";
            this.controlReel.Size = new System.Drawing.Size(221, 426);
            this.controlReel.TabIndex = 1;
            // 
            // btnNewPicture
            // 
            this.btnNewPicture.AllowFocus = false;
            this.btnNewPicture.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.btnNewPicture.Appearance.Options.UseBackColor = true;
            this.btnNewPicture.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this.btnNewPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNewPicture.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNewPicture.ImageOptions.Image")));
            this.btnNewPicture.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleRight;
            this.btnNewPicture.Location = new System.Drawing.Point(0, 0);
            this.btnNewPicture.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.btnNewPicture.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnNewPicture.Name = "btnNewPicture";
            this.btnNewPicture.Size = new System.Drawing.Size(221, 34);
            this.btnNewPicture.TabIndex = 0;
            this.btnNewPicture.Click += new System.EventHandler(this.btnNewPicture_Click);
            // 
            // splitDetailPictures
            // 
            this.splitDetailPictures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitDetailPictures.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitDetailPictures.Horizontal = false;
            this.splitDetailPictures.IsSplitterFixed = true;
            this.splitDetailPictures.Location = new System.Drawing.Point(0, 0);
            this.splitDetailPictures.Name = "splitDetailPictures";
            // 
            // splitDetailPictures.Panel1
            // 
            this.splitDetailPictures.Panel1.Controls.Add(this.splitMetaInfos);
            this.splitDetailPictures.Panel1.Text = "Panel1";
            // 
            // splitDetailPictures.Panel2
            // 
            this.splitDetailPictures.Panel2.Controls.Add(this.splitTrashcan);
            this.splitDetailPictures.Panel2.Text = "Panel2";
            this.splitDetailPictures.Size = new System.Drawing.Size(767, 464);
            this.splitDetailPictures.SplitterPosition = 160;
            this.splitDetailPictures.TabIndex = 0;
            this.splitDetailPictures.Text = "splitContainerControl1";
            // 
            // splitMetaInfos
            // 
            this.splitMetaInfos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMetaInfos.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitMetaInfos.IsSplitterFixed = true;
            this.splitMetaInfos.Location = new System.Drawing.Point(0, 0);
            this.splitMetaInfos.Name = "splitMetaInfos";
            // 
            // splitMetaInfos.Panel1
            // 
            this.splitMetaInfos.Panel1.Controls.Add(this.pictureInfos);
            this.splitMetaInfos.Panel1.Controls.Add(this.detailInfos);
            this.splitMetaInfos.Panel1.Controls.Add(this.btnBackUebersicht);
            this.splitMetaInfos.Panel1.Controls.Add(this.labelControl1);
            this.splitMetaInfos.Panel1.Text = "Panel1";
            // 
            // splitMetaInfos.Panel2
            // 
            this.splitMetaInfos.Panel2.Text = "Panel2";
            this.splitMetaInfos.Size = new System.Drawing.Size(767, 300);
            this.splitMetaInfos.SplitterPosition = 0;
            this.splitMetaInfos.TabIndex = 0;
            this.splitMetaInfos.Text = "splitContainerControl1";
            // 
            // pictureInfos
            // 
            this.pictureInfos.Location = new System.Drawing.Point(414, 50);
            this.pictureInfos.Name = "pictureInfos";
            this.pictureInfos.Picture = null;
            this.pictureInfos.Size = new System.Drawing.Size(400, 600);
            this.pictureInfos.TabIndex = 5;
            // 
            // detailInfos
            // 
            this.detailInfos.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.detailInfos.Appearance.Options.UseBackColor = true;
            this.detailInfos.DetailPicture = null;
            this.detailInfos.Location = new System.Drawing.Point(304, 24);
            this.detailInfos.Name = "detailInfos";
            this.detailInfos.Size = new System.Drawing.Size(400, 600);
            this.detailInfos.TabIndex = 6;
            this.detailInfos.Visible = false;
            // 
            // btnBackUebersicht
            // 
            this.btnBackUebersicht.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.btnBackUebersicht.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBackUebersicht.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.btnBackUebersicht.Appearance.Options.UseBackColor = true;
            this.btnBackUebersicht.Appearance.Options.UseFont = true;
            this.btnBackUebersicht.Appearance.Options.UseForeColor = true;
            this.btnBackUebersicht.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.btnBackUebersicht.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.btnBackUebersicht.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnBackUebersicht.ImageOptions.Image")));
            this.btnBackUebersicht.Location = new System.Drawing.Point(4, 4);
            this.btnBackUebersicht.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            this.btnBackUebersicht.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnBackUebersicht.Name = "btnBackUebersicht";
            this.btnBackUebersicht.Size = new System.Drawing.Size(278, 31);
            this.btnBackUebersicht.TabIndex = 4;
            this.btnBackUebersicht.Text = "Zurück zum Übersichtsfoto";
            this.btnBackUebersicht.Click += new System.EventHandler(this.btnBackUebersicht_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Appearance.Options.UseForeColor = true;
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.Location = new System.Drawing.Point(3, 280);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(206, 20);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Detail-Ansichten";
            // 
            // splitTrashcan
            // 
            this.splitTrashcan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitTrashcan.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitTrashcan.IsSplitterFixed = true;
            this.splitTrashcan.Location = new System.Drawing.Point(0, 0);
            this.splitTrashcan.Name = "splitTrashcan";
            // 
            // splitTrashcan.Panel1
            // 
            this.splitTrashcan.Panel1.Controls.Add(this.controlReelDetail);
            this.splitTrashcan.Panel1.Text = "Panel1";
            // 
            // splitTrashcan.Panel2
            // 
            this.splitTrashcan.Panel2.Controls.Add(this.picTrashcan);
            this.splitTrashcan.Panel2.Text = "Panel2";
            this.splitTrashcan.Size = new System.Drawing.Size(767, 160);
            this.splitTrashcan.SplitterPosition = 160;
            this.splitTrashcan.TabIndex = 0;
            this.splitTrashcan.Text = "splitContainerControl1";
            // 
            // controlReelDetail
            // 
            this.controlReelDetail.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.controlReelDetail.Appearance.Options.UseBackColor = true;
            this.controlReelDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.controlReelDetail.Location = new System.Drawing.Point(0, 0);
            this.controlReelDetail.Name = "controlReelDetail";
            this.controlReelDetail.Size = new System.Drawing.Size(603, 160);
            this.controlReelDetail.TabIndex = 0;
            // 
            // picTrashcan
            // 
            this.picTrashcan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picTrashcan.EditValue = ((object)(resources.GetObject("picTrashcan.EditValue")));
            this.picTrashcan.Location = new System.Drawing.Point(0, 0);
            this.picTrashcan.Name = "picTrashcan";
            this.picTrashcan.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picTrashcan.Properties.Appearance.Options.UseBackColor = true;
            this.picTrashcan.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picTrashcan.Properties.ReadOnly = true;
            this.picTrashcan.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.picTrashcan.Size = new System.Drawing.Size(160, 160);
            this.picTrashcan.TabIndex = 0;
            // 
            // panel
            // 
            this.panel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.panel.Appearance.Options.UseBackColor = true;
            this.panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panel.Controls.Add(this.splitRoot);
            this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.panel.LookAndFeel.UseDefaultLookAndFeel = false;
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Margin = new System.Windows.Forms.Padding(0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(992, 558);
            this.panel.TabIndex = 0;
            // 
            // MainForm
            // 
            this.Appearance.BackColor = System.Drawing.Color.Black;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(992, 558);
            this.Controls.Add(this.panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.Text = "TemplateForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitRoot)).EndInit();
            this.splitRoot.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picKeyboard)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picCloseButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMainContent)).EndInit();
            this.splitMainContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPictures)).EndInit();
            this.splitPictures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitDetailPictures)).EndInit();
            this.splitDetailPictures.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMetaInfos)).EndInit();
            this.splitMetaInfos.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitTrashcan)).EndInit();
            this.splitTrashcan.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTrashcan.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).EndInit();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.Utils.Animation.TransitionManager transitionManager;
        private DevExpress.XtraEditors.SplitContainerControl splitRoot;
        private DevExpress.XtraEditors.LabelControl lblAuftragsbezeichnung;
        private System.Windows.Forms.PictureBox picCloseButton;
        private DevExpress.XtraEditors.LabelControl labelPictures;
        private DevExpress.XtraEditors.SplitContainerControl splitMainContent;
        private DevExpress.XtraEditors.SplitContainerControl splitPictures;
        private ControlReel controlReel;
        private DevExpress.XtraEditors.SimpleButton btnNewPicture;
        private DevExpress.XtraEditors.SplitContainerControl splitDetailPictures;
        private DevExpress.XtraEditors.SplitContainerControl splitMetaInfos;
        private PictureInfosInPlace pictureInfos;
        private DevExpress.XtraEditors.SimpleButton btnBackUebersicht;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SplitContainerControl splitTrashcan;
        private ControlReel controlReelDetail;
        private DevExpress.XtraEditors.PictureEdit picTrashcan;
        private DevExpress.XtraEditors.PanelControl panel;
        private DetailInfosInPlace detailInfos;
        private System.Windows.Forms.PictureBox picKeyboard;
    }
}
