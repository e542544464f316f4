// Stand-in for AForge.NET's video capture (outside code, not available here): ONE video input device.
// Its frames are the image file named by the environment variable IXRETRO_CAMERA_IMAGE, or a drawn
// test picture when none is named; they arrive about ten times a second until the device is stopped.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace AForge.Video {
	public class NewFrameEventArgs : EventArgs {
		public NewFrameEventArgs(Bitmap frame) { Frame = frame; }
		/// <summary>The frame; it is disposed after the event, so keep a clone.</summary>
		public Bitmap Frame { get; }
	}
	public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

	public interface IVideoSource {
		event NewFrameEventHandler NewFrame;
		string Source { get; }
		bool IsRunning { get; }
		void Start();
		void SignalToStop();
		void WaitForStop();
		void Stop();
	}
}

namespace AForge.Video.DirectShow {
	using AForge.Video;

	public static class FilterCategory {
		/// <summary>DirectShow's category of video input devices.</summary>
		public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
	}

	public class FilterInfo {
		public FilterInfo(string name, string monikerString) { Name = name; MonikerString = monikerString; }
		public string Name { get; }
		public string MonikerString { get; }
	}

	/// <summary>The devices of a category: the one stand-in camera for video input, none otherwise.</summary>
	public class FilterInfoCollection : ReadOnlyCollection<FilterInfo> {
		internal const string CameraMoniker = "@device:stand-in:camera";
		public FilterInfoCollection(Guid category)
			: base(category == FilterCategory.VideoInputDevice ? new[] { new FilterInfo("Stand-in Camera", CameraMoniker) } : new FilterInfo[0]) { }
	}

	public class VideoCapabilities {
		internal VideoCapabilities(int width, int height) { FrameSize = new Size(width, height); }
		public Size FrameSize { get; }
	}

	public class VideoCaptureDevice : IVideoSource {
		const string ImageVariable = "IXRETRO_CAMERA_IMAGE";
		Thread thread;
		readonly ManualResetEvent stop = new ManualResetEvent(false);
		int frames;

		public VideoCaptureDevice() : this(FilterInfoCollection.CameraMoniker) { }
		public VideoCaptureDevice(string deviceMoniker) {
			Source = deviceMoniker;
			VideoCapabilities = new[] { new VideoCapabilities(640, 480), new VideoCapabilities(800, 600), new VideoCapabilities(1280, 720) }; // 4:3 up to 800x600: a larger frame would be scaled by GetThumbnailImage, whose bitmap has no resolution under libgdiplus
			VideoResolution = VideoCapabilities[0];
		}
		public event NewFrameEventHandler NewFrame;
		public string Source { get; set; }
		public VideoCapabilities[] VideoCapabilities { get; }
		public VideoCapabilities VideoResolution { get; set; }
		public bool ProvideSnapshots { get; set; }
		public bool IsRunning => thread != null && thread.IsAlive;

		public void Start() {
			if (IsRunning) return;
			if (Source != FilterInfoCollection.CameraMoniker) throw new ArgumentException("Unknown video device: " + Source);
			stop.Reset();
			thread = new Thread(Run) { IsBackground = true, Name = "Stand-in camera" };
			thread.Start();
		}
		public void SignalToStop() => stop.Set();
		public void WaitForStop() { if (thread != null && thread != Thread.CurrentThread) thread.Join(); thread = null; }
		public void Stop() { SignalToStop(); WaitForStop(); }

		void Run() {
			var size = (VideoResolution ?? VideoCapabilities[0]).FrameSize;
			var path = Environment.GetEnvironmentVariable(ImageVariable);
			using (var source = !string.IsNullOrEmpty(path) && File.Exists(path) ? Image.FromFile(path) : null) {
				do {
					using (var frame = new Bitmap(size.Width, size.Height)) {
						frame.SetResolution(96, 96); // a new Bitmap has none under libgdiplus
						using (var g = Graphics.FromImage(frame)) {
							if (source != null) DrawImage(g, source, size); else DrawTestPicture(g, size, frames);
						}
						frames++;
						NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
					}
				} while (!stop.WaitOne(100));
			}
		}

		static void DrawImage(Graphics g, Image img, Size size) {
			g.Clear(Color.Black);
			double f = Math.Min(size.Width / (double)img.Width, size.Height / (double)img.Height);
			int w = (int)(img.Width * f), h = (int)(img.Height * f);
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.DrawImage(img, (size.Width - w) / 2, (size.Height - h) / 2, w, h);
		}

		/// <summary>Colour bars, a moving ball and the frame number and time.</summary>
		static void DrawTestPicture(Graphics g, Size size, int frame) {
			var colors = new[] { Color.White, Color.Yellow, Color.Cyan, Color.Lime, Color.Magenta, Color.Red, Color.Blue, Color.Black };
			int bar = (size.Width + colors.Length - 1) / colors.Length;
			for (int i = 0; i < colors.Length; i++) using (var b = new SolidBrush(colors[i])) g.FillRectangle(b, i * bar, 0, bar, size.Height);
			int d = size.Height / 6, x = (frame * 12) % Math.Max(1, size.Width - d);
			g.FillEllipse(Brushes.Orange, x, size.Height / 2 - d / 2, d, d);
			using (var font = new Font(FontFamily.GenericSansSerif, size.Height / 24f))
				g.DrawString($"IxreTro test camera  {frame}  {DateTime.Now:HH:mm:ss}", font, Brushes.Gray, 10, size.Height - font.Height * 2);
		}
	}
}

namespace AForge.Controls {
	using AForge.Video;

	/// <summary>Shows the frames of its VideoSource, scaled into the control.</summary>
	public class VideoSourcePlayer : Control {
		readonly object sync = new object();
		Bitmap current;
		IVideoSource source;
		public VideoSourcePlayer() {
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = Color.Black;
		}
		public event NewFrameEventHandler NewFrame;
		public IVideoSource VideoSource {
			get => source;
			set {
				if (source != null) source.NewFrame -= OnFrame;
				source = value;
				if (source != null) source.NewFrame += OnFrame;
			}
		}
		public bool IsRunning => source != null && source.IsRunning;
		public void Start() => source?.Start();
		public void SignalToStop() => source?.SignalToStop();
		public void WaitForStop() => source?.WaitForStop();
		public void Stop() => source?.Stop();

		/// <summary>A copy of the latest frame, or null before the first one.</summary>
		public Bitmap GetCurrentVideoFrame() { lock (sync) return current == null ? null : (Bitmap)current.Clone(); }

		void OnFrame(object sender, NewFrameEventArgs e) {
			NewFrame?.Invoke(this, e);
			lock (sync) { current?.Dispose(); current = (Bitmap)e.Frame.Clone(); }
			if (IsHandleCreated && !IsDisposed)
				try { BeginInvoke((Action)Invalidate); } catch (InvalidOperationException) { } // closing
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			lock (sync) {
				if (current == null) return;
				double f = Math.Min(Width / (double)current.Width, Height / (double)current.Height);
				int w = (int)(current.Width * f), h = (int)(current.Height * f);
				e.Graphics.DrawImage(current, (Width - w) / 2, (Height - h) / 2, w, h);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) { VideoSource = null; lock (sync) { current?.Dispose(); current = null; } }
			base.Dispose(disposing);
		}
	}
}
