/*
 * Edits the descriptive fields of one Picture in place. Setting Picture to another non-null
 * picture rebuilds the Objekt and Stockwerk lists from it and fills every control.
 * StorePictureInfos writes the controls back, saves the picture and commits its session. The
 * Ausrichtung and room lists are filled once, in the constructor. The free-text crack class fields
 * stay hidden but are still loaded and stored.
 */
using System.Linq;
using System.Reflection;
using PririRa.BO;
namespace IxreTro.Module.Win.WinForms {
    public class PictureInfosInPlace : DevExpress.XtraEditors.XtraUserControl {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// The empty first entry lets a room be left unset; the room combo is a drop-down list, so
        /// only these values can be picked.
        /// </summary>
        string[] raumbezeichnungen = {
           "",
        "Abstellraum",
        "Badezimmer",
        "Balkon",
        "Büroraum",
        "Gang",
        "Garage",
        "Heizung",
        "Keller",
        "Küche",
        "Lift",
        "Schlafzimmer",
        "Stützmauer",
        "Treppenhaus",
        "Vorplatz",
        "WC",
        "Waschküche",
        "Wohnraum",
        "Zimmer"
        };

        public PictureInfosInPlace() {
            // The designer must create the combos before InitializeCombos fills them.
            InitializeComponent();
            InitializeCombos();

            lblFreitext.Hide();
            txtFreitext.Hide();
        }

        private Picture _Picture;
        public Picture Picture {
            get {
                return _Picture;
            }
            set {
                // Setting the same picture again does not reload the controls, and null leaves
                // them showing the previous picture.
                if (value == _Picture)
                    return;

                _Picture = value;
                if (value != null) {
                    LoadPictureInfos();
                }
            }
        }
        private void InitializeCombos() {
                      
            ComboHelper.InitializeFromEnumMap<PririRa.Shared.Ausrichtung>(comboAusrichtung);
            comboRaumbezeichnung.Items.AddRange(raumbezeichnungen);
        }
        private void InitializeObjektCombo() {
            // This needs _Picture to be set; it is only called from LoadPictureInfos after the
            // setter has checked for null.
            var prot = _Picture.Protocol;
            var itemList = new System.Collections.Generic.List<ComboItem>();
            comboObjekt.BeginUpdate();
            comboObjekt.Items.Clear();

            // Falls es Protokolle gibt, welche auf keine Zustandspropertie verweisen -> diese haben ein AnderesObjekt
            if (!PririRa.BO.BOHelpers.AnyZustandsprotokolle(prot) && string.IsNullOrEmpty(prot.AnderesObjekt)) {
                // Loading a picture can therefore change and save its protocol, which gives the
                // combo an entry to offer.
                prot.AnderesObjekt = "(Anderes Objekt)";
                prot.Save();
            }

            // Each public property whose name starts with IsZustandsprotokolle is read as a bool.
            // A true value adds an entry that shows its XafDisplayName (null if there is none) and
            // is tagged with the property name.
            var props = typeof(Protocol).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                .Where(p => p.Name.StartsWith("IsZustandsprotokolle"));
            foreach (var prop in props) {
                var value = (bool)prop.GetValue(prot);
                if (value) {
                    var displayName = prop.GetCustomAttribute<DevExpress.ExpressApp.DC.XafDisplayNameAttribute>();
                    itemList.Add(new ComboItem { Text = displayName?.DisplayName, Tag = prop.Name });
                }
            }

            // The other-object texts are tagged with their property names, which are the keys a
            // picture stores for them.
            if (!string.IsNullOrEmpty(prot.AnderesObjekt)) {
                itemList.Add(new ComboItem { Text = prot.AnderesObjekt, Tag = "AnderesObjekt" });
            }
            if (!string.IsNullOrEmpty(prot.AnderesObjekt2)) {
                itemList.Add(new ComboItem { Text = prot.AnderesObjekt2, Tag = "AnderesObjekt2" });
            }
            
            // Entries are sorted by text, so index 0 is the default only until LoadPictureInfos
            // selects the picture's value.
            comboObjekt.Items.AddRange(itemList.OrderBy(i => i.Text).ToArray());
            comboObjekt.SelectedIndex = 0;
            comboObjekt.EndUpdate();
        }
        /// <summary>
        /// 33 entries are built: empty, 10. UG down to 1. UG, EG, 1. OG up to 20. OG, then DG. This
        /// combo is editable, so a floor can also be typed.
        /// </summary>
        private void InitializeStockwerkCombo() {
            comboStockwerk.Items.Clear();
            comboStockwerk.Items.Add("");
            for (int i = 10; i >= 1; i--)
                comboStockwerk.Items.Add(string.Format("{0}. UG", i));

            comboStockwerk.Items.Add("EG");

            for (int i = 1; i < 21; i++)
                comboStockwerk.Items.Add(string.Format("{0}. OG", i));

            comboStockwerk.Items.Add("DG");
        }
        private void LoadPictureInfos() {
            InitializeObjektCombo();
            InitializeStockwerkCombo();

            // A picture stores the key of an other-object entry, but the display text of a state
            // entry, so the two are looked up differently.
            if (!string.IsNullOrEmpty(_Picture.Objekt) && _Picture.Objekt.StartsWith("AnderesObjekt")) {
                ComboHelper.SelectByObject(comboObjekt, _Picture.Objekt);
            }
            else {
                ComboHelper.SelectByText(comboObjekt, _Picture.Objekt);
            }

            ComboHelper.SelectByObject(comboAusrichtung, _Picture.Ausrichtung);
            ComboHelper.SelectByObject(comboStockwerk, _Picture.Stockwerk, true);
            ComboHelper.SelectByObject(comboRaumbezeichnung, _Picture.Bezeichnung);
            txtRaumbezeichnungZusatz.Text = _Picture.BezeichnungZusatz;
            txtKilometrierung.Text = _Picture.Kilometrierung;
            txtStrassenabschnitt.Text = _Picture.Strassenabschnitt;
            memoBemerkungen.Text = _Picture.Bemerkungen;

            // This runs after the selections, so it shows the chosen texts, for example the short
            // name, the object, "2. OG" and "Küche".
            lblPictureDisplayName.Text = string.Format("{0} {1} {2} {3}", _Picture.Protocol.Objekt.Kurzbezeichnung, comboObjekt.Text,
                comboStockwerk.Text, comboRaumbezeichnung.Text);

            // The external picture number is shown and edited only for external pictures.
            if (_Picture.External) {
                lblExtBildNr.Visible = true;
                txtExtBildNr.Visible = true;
                txtExtBildNr.Text = _Picture.ExternalPictureNumber;
            }
            else {
                lblExtBildNr.Visible = false;
                txtExtBildNr.Visible = false;
            }

            txtFreitext.Text = _Picture.FreitextRissklasse;

        }
        /// <summary>
        /// This needs Picture to be set. It saves the picture and commits its session's
        /// transaction.
        /// </summary>
        public void StorePictureInfos() {
            var objValue = ComboHelper.SelectedObject<string>(comboObjekt);
            // Other-object keys are stored as the key and other entries by their text; when
            // neither applies, Objekt keeps its old value.
            if (objValue != null && objValue.StartsWith("AnderesObjekt")) {
                _Picture.Objekt = objValue;
            }
            else if (comboObjekt.SelectedItem is ComboItem) {
                _Picture.Objekt = ((ComboItem)comboObjekt.SelectedItem).Text;
            }

            _Picture.Ausrichtung = ComboHelper.SelectedObject<PririRa.Shared.Ausrichtung>(comboAusrichtung);
            // The floor is taken from Text, so a typed floor is kept.
            _Picture.Stockwerk = comboStockwerk.Text;
            _Picture.Bezeichnung = comboRaumbezeichnung.Text;
            _Picture.BezeichnungZusatz = txtRaumbezeichnungZusatz.Text;
            _Picture.Kilometrierung = txtKilometrierung.Text;
            _Picture.Strassenabschnitt = txtStrassenabschnitt.Text;            
            _Picture.Bemerkungen = memoBemerkungen.Text;

            if (_Picture.External) {
                _Picture.ExternalPictureNumber = txtExtBildNr.Text.Trim();
            }

            // This is stored even though the free-text fields stay hidden.
            _Picture.FreitextRissklasse = txtFreitext.Text;

            _Picture.Save();
            _Picture.Session.CommitTransaction();
        }
        #region Component Designer generated code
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
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.comboObjekt = new System.Windows.Forms.ComboBox();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.comboAusrichtung = new System.Windows.Forms.ComboBox();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.comboStockwerk = new System.Windows.Forms.ComboBox();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.comboRaumbezeichnung = new System.Windows.Forms.ComboBox();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.txtRaumbezeichnungZusatz = new DevExpress.XtraEditors.TextEdit();
            this.labelControl7 = new DevExpress.XtraEditors.LabelControl();
            this.txtStrassenabschnitt = new DevExpress.XtraEditors.TextEdit();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.lblPictureDisplayName = new DevExpress.XtraEditors.LabelControl();
            this.txtExtBildNr = new DevExpress.XtraEditors.TextEdit();
            this.lblExtBildNr = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.memoBemerkungen = new DevExpress.XtraEditors.MemoEdit();
            this.txtKilometrierung = new DevExpress.XtraEditors.TextEdit();
            this.lblFreitext = new DevExpress.XtraEditors.LabelControl();
            this.txtFreitext = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRaumbezeichnungZusatz.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStrassenabschnitt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExtBildNr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoBemerkungen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKilometrierung.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFreitext.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl2.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Appearance.Options.UseForeColor = true;
            this.labelControl2.Location = new System.Drawing.Point(3, 50);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(47, 20);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Objekt:";
            // 
            // comboObjekt
            // 
            this.comboObjekt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboObjekt.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.comboObjekt.FormattingEnabled = true;
            this.comboObjekt.Location = new System.Drawing.Point(149, 48);
            this.comboObjekt.Name = "comboObjekt";
            this.comboObjekt.Size = new System.Drawing.Size(246, 28);
            this.comboObjekt.TabIndex = 3;
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl3.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl3.Appearance.Options.UseFont = true;
            this.labelControl3.Appearance.Options.UseForeColor = true;
            this.labelControl3.Location = new System.Drawing.Point(3, 200);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(129, 20);
            this.labelControl3.TabIndex = 12;
            this.labelControl3.Text = "Kilometrierung [m]:";
            // 
            // comboAusrichtung
            // 
            this.comboAusrichtung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAusrichtung.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.comboAusrichtung.FormattingEnabled = true;
            this.comboAusrichtung.Location = new System.Drawing.Point(149, 78);
            this.comboAusrichtung.Name = "comboAusrichtung";
            this.comboAusrichtung.Size = new System.Drawing.Size(246, 28);
            this.comboAusrichtung.TabIndex = 5;
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl4.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Appearance.Options.UseForeColor = true;
            this.labelControl4.Location = new System.Drawing.Point(3, 80);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(81, 20);
            this.labelControl4.TabIndex = 4;
            this.labelControl4.Text = "Ausrichtung:";
            // 
            // comboStockwerk
            // 
            this.comboStockwerk.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.comboStockwerk.FormattingEnabled = true;
            this.comboStockwerk.Location = new System.Drawing.Point(149, 108);
            this.comboStockwerk.Name = "comboStockwerk";
            this.comboStockwerk.Size = new System.Drawing.Size(246, 28);
            this.comboStockwerk.TabIndex = 7;
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl5.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl5.Appearance.Options.UseFont = true;
            this.labelControl5.Appearance.Options.UseForeColor = true;
            this.labelControl5.Location = new System.Drawing.Point(3, 110);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(70, 20);
            this.labelControl5.TabIndex = 6;
            this.labelControl5.Text = "Stockwerk:";
            // 
            // comboRaumbezeichnung
            // 
            this.comboRaumbezeichnung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRaumbezeichnung.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.comboRaumbezeichnung.FormattingEnabled = true;
            this.comboRaumbezeichnung.Location = new System.Drawing.Point(149, 138);
            this.comboRaumbezeichnung.Name = "comboRaumbezeichnung";
            this.comboRaumbezeichnung.Size = new System.Drawing.Size(246, 28);
            this.comboRaumbezeichnung.TabIndex = 9;
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl6.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Appearance.Options.UseForeColor = true;
            this.labelControl6.Location = new System.Drawing.Point(3, 140);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(125, 20);
            this.labelControl6.TabIndex = 8;
            this.labelControl6.Text = "Raumbezeichnung:";
            // 
            // txtRaumbezeichnungZusatz
            // 
            this.txtRaumbezeichnungZusatz.EditValue = "";
            this.txtRaumbezeichnungZusatz.Location = new System.Drawing.Point(149, 168);
            this.txtRaumbezeichnungZusatz.Name = "txtRaumbezeichnungZusatz";
            this.txtRaumbezeichnungZusatz.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.txtRaumbezeichnungZusatz.Properties.Appearance.Options.UseFont = true;
            this.txtRaumbezeichnungZusatz.Properties.AutoHeight = false;
            this.txtRaumbezeichnungZusatz.Size = new System.Drawing.Size(246, 29);
            this.txtRaumbezeichnungZusatz.TabIndex = 11;
            // 
            // labelControl7
            // 
            this.labelControl7.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl7.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl7.Appearance.Options.UseFont = true;
            this.labelControl7.Appearance.Options.UseForeColor = true;
            this.labelControl7.Location = new System.Drawing.Point(3, 170);
            this.labelControl7.Name = "labelControl7";
            this.labelControl7.Size = new System.Drawing.Size(134, 20);
            this.labelControl7.TabIndex = 10;
            this.labelControl7.Text = "Bezeichnung Zusatz:";
            // 
            // txtStrassenabschnitt
            // 
            this.txtStrassenabschnitt.EditValue = "";
            this.txtStrassenabschnitt.Location = new System.Drawing.Point(149, 228);
            this.txtStrassenabschnitt.Name = "txtStrassenabschnitt";
            this.txtStrassenabschnitt.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.txtStrassenabschnitt.Properties.Appearance.Options.UseFont = true;
            this.txtStrassenabschnitt.Properties.AutoHeight = false;
            this.txtStrassenabschnitt.Size = new System.Drawing.Size(246, 29);
            this.txtStrassenabschnitt.TabIndex = 15;
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl8.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl8.Appearance.Options.UseFont = true;
            this.labelControl8.Appearance.Options.UseForeColor = true;
            this.labelControl8.Location = new System.Drawing.Point(3, 230);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(117, 20);
            this.labelControl8.TabIndex = 14;
            this.labelControl8.Text = "Strassenabschnitt:";
            // 
            // lblPictureDisplayName
            // 
            this.lblPictureDisplayName.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lblPictureDisplayName.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.lblPictureDisplayName.Appearance.Options.UseFont = true;
            this.lblPictureDisplayName.Appearance.Options.UseForeColor = true;
            this.lblPictureDisplayName.Appearance.Options.UseTextOptions = true;
            this.lblPictureDisplayName.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.lblPictureDisplayName.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblPictureDisplayName.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblPictureDisplayName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblPictureDisplayName.Location = new System.Drawing.Point(3, -1);
            this.lblPictureDisplayName.Name = "lblPictureDisplayName";
            this.lblPictureDisplayName.Size = new System.Drawing.Size(392, 46);
            this.lblPictureDisplayName.TabIndex = 1;
            // 
            // txtExtBildNr
            // 
            this.txtExtBildNr.EditValue = "";
            this.txtExtBildNr.Location = new System.Drawing.Point(149, 258);
            this.txtExtBildNr.Name = "txtExtBildNr";
            this.txtExtBildNr.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.txtExtBildNr.Properties.Appearance.Options.UseFont = true;
            this.txtExtBildNr.Properties.AutoHeight = false;
            this.txtExtBildNr.Size = new System.Drawing.Size(246, 29);
            this.txtExtBildNr.TabIndex = 17;
            // 
            // lblExtBildNr
            // 
            this.lblExtBildNr.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblExtBildNr.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.lblExtBildNr.Appearance.Options.UseFont = true;
            this.lblExtBildNr.Appearance.Options.UseForeColor = true;
            this.lblExtBildNr.Location = new System.Drawing.Point(3, 260);
            this.lblExtBildNr.Name = "lblExtBildNr";
            this.lblExtBildNr.Size = new System.Drawing.Size(81, 20);
            this.lblExtBildNr.TabIndex = 16;
            this.lblExtBildNr.Text = "Ext. Bild-Nr.:";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.labelControl1.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Appearance.Options.UseForeColor = true;
            this.labelControl1.Location = new System.Drawing.Point(3, 286);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(94, 20);
            this.labelControl1.TabIndex = 18;
            this.labelControl1.Text = "Bemerkungen:";
            // 
            // memoBemerkungen
            // 
            this.memoBemerkungen.Location = new System.Drawing.Point(4, 314);
            this.memoBemerkungen.Name = "memoBemerkungen";
            this.memoBemerkungen.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.memoBemerkungen.Properties.Appearance.Options.UseFont = true;
            this.memoBemerkungen.Size = new System.Drawing.Size(391, 99);
            this.memoBemerkungen.TabIndex = 19;
            // 
            // txtKilometrierung
            // 
            this.txtKilometrierung.EditValue = "";
            this.txtKilometrierung.Location = new System.Drawing.Point(149, 198);
            this.txtKilometrierung.Name = "txtKilometrierung";
            this.txtKilometrierung.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.txtKilometrierung.Properties.Appearance.Options.UseFont = true;
            this.txtKilometrierung.Properties.AutoHeight = false;
            this.txtKilometrierung.Size = new System.Drawing.Size(246, 29);
            this.txtKilometrierung.TabIndex = 13;
            // 
            // lblFreitext
            // 
            this.lblFreitext.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblFreitext.Appearance.ForeColor = System.Drawing.Color.Silver;
            this.lblFreitext.Appearance.Options.UseFont = true;
            this.lblFreitext.Appearance.Options.UseForeColor = true;
            this.lblFreitext.Location = new System.Drawing.Point(4, 422);
            this.lblFreitext.Name = "lblFreitext";
            this.lblFreitext.Size = new System.Drawing.Size(120, 20);
            this.lblFreitext.TabIndex = 20;
            this.lblFreitext.Text = "Freitext Rissklasse:";
            // 
            // txtFreitext
            // 
            this.txtFreitext.EditValue = "";
            this.txtFreitext.Location = new System.Drawing.Point(149, 419);
            this.txtFreitext.Name = "txtFreitext";
            this.txtFreitext.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.txtFreitext.Properties.Appearance.Options.UseFont = true;
            this.txtFreitext.Properties.AutoHeight = false;
            this.txtFreitext.Size = new System.Drawing.Size(246, 29);
            this.txtFreitext.TabIndex = 21;
            // 
            // PictureInfosInPlace
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtFreitext);
            this.Controls.Add(this.lblFreitext);
            this.Controls.Add(this.txtKilometrierung);
            this.Controls.Add(this.memoBemerkungen);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.txtExtBildNr);
            this.Controls.Add(this.lblExtBildNr);
            this.Controls.Add(this.lblPictureDisplayName);
            this.Controls.Add(this.txtStrassenabschnitt);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.txtRaumbezeichnungZusatz);
            this.Controls.Add(this.labelControl7);
            this.Controls.Add(this.comboRaumbezeichnung);
            this.Controls.Add(this.labelControl6);
            this.Controls.Add(this.comboStockwerk);
            this.Controls.Add(this.labelControl5);
            this.Controls.Add(this.comboAusrichtung);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.comboObjekt);
            this.Controls.Add(this.labelControl2);
            this.Name = "PictureInfosInPlace";
            this.Size = new System.Drawing.Size(400, 676);
            ((System.ComponentModel.ISupportInitialize)(this.txtRaumbezeichnungZusatz.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStrassenabschnitt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExtBildNr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoBemerkungen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtKilometrierung.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFreitext.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// LoadPictureInfos and StorePictureInfos read and write these designer-created controls by
        /// these names.
        /// </summary>
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.ComboBox comboObjekt;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private System.Windows.Forms.ComboBox comboAusrichtung;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private System.Windows.Forms.ComboBox comboStockwerk;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private System.Windows.Forms.ComboBox comboRaumbezeichnung;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.TextEdit txtRaumbezeichnungZusatz;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraEditors.TextEdit txtStrassenabschnitt;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl lblPictureDisplayName;
        private DevExpress.XtraEditors.TextEdit txtExtBildNr;
        private DevExpress.XtraEditors.LabelControl lblExtBildNr;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.MemoEdit memoBemerkungen;
        private DevExpress.XtraEditors.TextEdit txtKilometrierung;
        private DevExpress.XtraEditors.LabelControl lblFreitext;
        private DevExpress.XtraEditors.TextEdit txtFreitext;


    }
}
