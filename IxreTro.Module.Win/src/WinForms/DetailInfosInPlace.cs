/*
 * Shows and edits the details of one DetailPicture. Assigning DetailPicture fills the combo, the
 * remarks memo, the heading and, for external pictures, the number box; StoreDetailInfos copies
 * the edits back and commits them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using PririRa.BO;
using PririRa.Shared;

namespace IxreTro.Module.Win.WinForms {
	public partial class DetailInfosInPlace : XtraUserControl {
		private DetailPicture _DetailPicture;

		public DetailInfosInPlace() {
			InitializeComponent();
		}

		public DetailPicture DetailPicture {
			get { return _DetailPicture; }
			// Assigning null only clears the field, so the controls keep the previous picture's
			// values.
			set {
				_DetailPicture = value;
				if (value != null) {
					LoadDetailInfos();
				}
			}
		}

		private void LoadDetailInfos() {
			// Clearing first stops repeated assignments from stacking duplicate entries; the map
			// supplies FreitextRissklasse as the text for Unspecified.
			comboRissklasse.Items.Clear();
			ComboHelper.InitializeFromEnumMap(comboRissklasse, new Dictionary<Rissklasse, String> { { Rissklasse.Unspecified, _DetailPicture.Picture.FreitextRissklasse } });
			memo.Text = _DetailPicture.Bemerkungen;
			ComboHelper.SelectByObject(comboRissklasse, _DetailPicture.Rissklasse);
			lblPictureDisplayName.Text = String.Format("Detailfoto {0}", _DetailPicture.Number);

			if (_DetailPicture.External) {
				lblExtBildNr.Visible = true;
				txtExtBildNr.Visible = true;
				txtExtBildNr.Text = _DetailPicture.ExternalPictureNumber;
			} else {
				lblExtBildNr.Visible = false;
				txtExtBildNr.Visible = false;
			}
		}

		/// <summary>
		/// Needs DetailPicture set first. ShowInReport is set true on every store, and the session
		/// transaction is committed right after saving.
		/// </summary>
		public void StoreDetailInfos() {
			_DetailPicture.ShowInReport = true;
			_DetailPicture.Rissklasse = ComboHelper.SelectedObject<Rissklasse>(comboRissklasse);
			_DetailPicture.Bemerkungen = memo.Text;

			if (_DetailPicture.External) {
				_DetailPicture.ExternalPictureNumber = txtExtBildNr.Text.Trim();
			}

			_DetailPicture.Save();
			_DetailPicture.Session.CommitTransaction();
		}
	}
}
