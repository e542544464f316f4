using DevExpress.XtraEditors;
using IxreTro.Module;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace IxreTro.Module.Win.WinForms {
    /// <summary>
    /// Asks, before a new picture is taken, whether to use the camera or pictures of the external
    /// picture directory, given by their numbers (one or more, separated by commas or spaces).
    /// </summary>
    public partial class NewPictureForm : XtraForm {
        public NewPictureForm() {
            InitializeComponent();
        }

        /// <summary>
        /// The list offers the numbers of the pictures found in the directory; a number without a
        /// file may still be typed.
        /// </summary>
        public NewPictureForm(string externalPicDir) : this() {
            lblExtDir.Text = externalPicDir;
            if (Directory.Exists(externalPicDir))
                lstExtPictures.Items.AddRange(Directory.GetFiles(externalPicDir)
                    .Select(f => Path.GetFileNameWithoutExtension(f))
                    .Where(n => ImageIO.ExistsExtPicture(n, externalPicDir))
                    .Distinct().OrderBy(n => n).ToArray());
        }

        public bool UseExtPicture { get; private set; }

        public string[] ExtPictureNumbers {
            get { return txtExtNumbers.Text.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries); }
        }

        private void lstExtPictures_SelectedIndexChanged(object sender, EventArgs e) {
            txtExtNumbers.Text = string.Join(", ", lstExtPictures.SelectedItems.Cast<string>());
        }

        private void btnCamera_Click(object sender, EventArgs e) {
            UseExtPicture = false;
            DialogResult = DialogResult.OK;
        }

        private void btnExtPicture_Click(object sender, EventArgs e) {
            if (ExtPictureNumbers.Length == 0)
                return;
            UseExtPicture = true;
            DialogResult = DialogResult.OK;
        }
    }
}
