/*
 * Form that shows a live video preview from a capture device, lets the user take a snapshot, asks
 * for confirmation, and passes the image to a callback the caller supplies. On load it picks a
 * device, chooses the widest 4:3 resolution, and places a preview player and a hidden PictureBox
 * of the same size in the lower panel. A snapshot click shows the frame in the PictureBox. If the
 * user confirms, StoreSnapshot stops the player, calls StorePicture with StorePictureArgs, and
 * closes the form with DialogResult.OK, so StorePicture must be set before a snapshot is
 * confirmed.
 */
using AForge.Video.DirectShow;
using DevExpress.XtraEditors;
using System;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Helpers;

namespace IxreTro.Module.Win.WinForms {
	public partial class CameraForm : XtraForm {
		/// <summary>
		/// Frames wider than this are replaced by a fixed 800x600 thumbnail before storing;
		/// narrower frames are stored as they are.
		/// </summary>
		const int storedImageWidth = 800;
		const int storedImageHeight = 600;

		/// <summary>
		/// Receives the image to store together with StorePictureArgs, unchanged.
		/// </summary>
		public Action<Bitmap, object[]> StorePicture;
		public object[] StorePictureArgs { get; set; }
		private VideoCaptureDevice videoDevice;
		private AForge.Controls.VideoSourcePlayer videoSourcePlayer;
		private bool cameraOn = false;
		private PictureBox picSnapshot;
		private Bitmap bmpSnapshot;
		private Image imgToStore;

		public CameraForm() {
			InitializeComponent();
		}
		private void CameraForm_Load(object sender, EventArgs e) {
			try {
				var devices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
				Trace.WriteLine("Video Devices");
				Trace.Indent();
				foreach (FilterInfo d in devices) {
					Trace.WriteLine(
					string.Format("Name: '{0}' MonikerString: '{1}'",
													  d.Name, d.MonikerString));
				}
				Trace.Unindent();

				// The assert only acts in debug builds; with no devices, devices[0] throws, and
				// the catch below reports the error and closes the form.
				Debug.Assert(devices.Count > 0);
				// Defaults to the first device, but an exact name match in the loop below takes
				// precedence.
				string monikerString = devices[0].MonikerString;
				foreach (FilterInfo di in devices) {
					if (di.Name == "Microsoft LifeCam Rear") {
						monikerString = di.MonikerString;
						break;
					}
				}
				videoDevice = new VideoCaptureDevice(monikerString);
				// Keeps only modes where width/4*3 equals the height, using integer division. For
				// example, 1280x960 gives 320*3 = 960 and is kept, while 1280x720 is dropped.
				// Sorting by descending width makes caps[0] the largest 4:3 mode.
				var caps = videoDevice.VideoCapabilities.Where((s) => { return s.FrameSize.Width / 4 * 3 == s.FrameSize.Height; }).OrderByDescending((s) => s.FrameSize.Width).ToArray();
				Trace.WriteLine("Video Capabilities");
				Trace.Indent();
				foreach (var cap in caps) {
					Trace.WriteLine(
					string.Format("{0}x{1}",
													  cap.FrameSize.Width, cap.FrameSize.Height));
				}
				Trace.Unindent();
				Debug.Assert(caps.Length > 0);
				videoDevice.ProvideSnapshots = false;
				videoDevice.VideoResolution = caps[0];

				// The player is 94% of the panel height and keeps the frame aspect. For example,
				// with a ratio of 4/3 and a panel 500 high, it is 470 high and 626 wide.
				double ratio = videoDevice.VideoResolution.FrameSize.Width / (double)videoDevice.VideoResolution.FrameSize.Height;
				var panel = this.splitContainerControl1.Panel2;
				videoSourcePlayer = new AForge.Controls.VideoSourcePlayer() {
					Size = new Size((int)(ratio * panel.Height * 0.94), (int)(panel.Height * 0.94)),
					VideoSource = videoDevice
				};
				// Centres the player horizontally at the top of the panel.
				videoSourcePlayer.Location = new Point((panel.Width - videoSourcePlayer.Width) / 2, 0);
				panel.Controls.Add(this.videoSourcePlayer);

				picSnapshot = new PictureBox() {
					Size = videoSourcePlayer.Size,
					Location = videoSourcePlayer.Location,
					SizeMode = PictureBoxSizeMode.Zoom,
					BorderStyle = BorderStyle.None,
				};
				panel.Controls.Add(picSnapshot);
				// The snapshot box sits behind the player until a snapshot is shown.
				picSnapshot.SendToBack();

				this.videoDevice.NewFrame += videoDevice_NewFrame;
				videoSourcePlayer.Start();
			} catch (Exception ex) {
				var b = new StringBuilder();
				b.AppendLine("Der Kameradialog konnte nicht geöffnet werden. Grund: \"" + ex.Message + "\"");
				if (ex.InnerException != null) {
					b.AppendLine("\n(\"" + ex.InnerException.Message + "\")");
				}
				MessageBox.Show(b.ToString());
				this.Close();
			}
		}
		/// <summary>
		/// Unsubscribes on the first frame, so this handler runs only once per device.
		/// </summary>
		void videoDevice_NewFrame(object sender, AForge.Video.NewFrameEventArgs eventArgs) {
			this.cameraOn = true;
			this.videoDevice.NewFrame -= videoDevice_NewFrame;
		}
		/// <summary>
		/// Stops the player and waits for capture to end before the form closes; the null check
		/// covers a load that failed before the player was created.
		/// </summary>
		private void CameraForm_FormClosing(object sender, FormClosingEventArgs e) {
			if (videoSourcePlayer != null) {
				videoSourcePlayer.SignalToStop();
				videoSourcePlayer.WaitForStop();
			}
		}
		private void btnSnapshot_Click(object sender, EventArgs e) {
			// Returns null when no frame has arrived yet, in which case the click does nothing.
			bmpSnapshot = videoSourcePlayer.GetCurrentVideoFrame();
			if (bmpSnapshot == null)
				return;

			if (bmpSnapshot.Width > storedImageWidth) {
				imgToStore = bmpSnapshot.GetThumbnailImage(storedImageWidth, storedImageHeight, () => false, new IntPtr(0));
			} else {
				imgToStore = bmpSnapshot;
			}
			picSnapshot.Image = imgToStore;
			picSnapshot.BringToFront();
			// On Yes the images stay alive for the callback. On No they are released, and
			// imgToStore is disposed separately only when it is a thumbnail distinct from
			// bmpSnapshot.
			if (XtraMessageBox.Show("Bild speichern?", "Bild speichern", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				this.StoreSnapshot();
			} else {
				picSnapshot.SendToBack();
				picSnapshot.Image = null;
				if (imgToStore != bmpSnapshot)
					imgToStore.Dispose();
				bmpSnapshot.Dispose();
			}
		}
		private void StoreSnapshot() {
			// Capture is stopped before the callback runs, so no further frames arrive while the
			// picture is stored.
			videoSourcePlayer.SignalToStop();
			videoSourcePlayer.WaitForStop();

			this.StorePicture((Bitmap)imgToStore, this.StorePictureArgs);

			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
	}
}
