using IxreTro.Module;
using PririRa.Shared;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxreTro.Module.Win.WinForms {
    /// <summary>
    /// Asks, before a new detail picture is taken, for its crack class and whether to use the camera
    /// or one picture of the external picture directory. The free-text crack class is shown under
    /// the picture's own name for it; the class chosen last is offered first.
    /// </summary>
    public class NewDetailForm : NewPictureForm {
        private readonly ComboBox comboRissklasse = new ComboBox();

        public NewDetailForm(string freitextRissklasse, string externalPicDir) : base(externalPicDir) {
            foreach (Control c in Controls)
                c.Top += 44;
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + 44);
            comboRissklasse.DropDownStyle = ComboBoxStyle.DropDownList;
            comboRissklasse.Location = new Point(12, 12);
            comboRissklasse.Size = new Size(360, 24);
            comboRissklasse.Font = new Font("Segoe UI", 12F);
            Controls.Add(comboRissklasse);
            comboRissklasse.InitializeFromEnumMap(new Dictionary<Rissklasse, string> { { Rissklasse.Unspecified, freitextRissklasse } });
            comboRissklasse.SelectByObject(SharedUtil.PreviousRissklasse);
            lstExtPictures.SelectionMode = SelectionMode.One;
            Text = "Neues Detailbild";
        }

        public Rissklasse Rissklasse {
            get { return comboRissklasse.SelectedObject<Rissklasse>(); }
        }

        public string ExtPictureNumber {
            get { return ExtPictureNumbers.FirstOrDefault(); }
        }

        protected override void OnFormClosed(FormClosedEventArgs e) {
            if (DialogResult == DialogResult.OK)
                SharedUtil.PreviousRissklasse = Rissklasse;
            base.OnFormClosed(e);
        }
    }
}
