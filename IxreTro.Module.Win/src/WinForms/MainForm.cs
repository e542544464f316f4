/*
 * Runs a full-screen photo editor for one Protocol. A left reel lists the protocol's overview
 * pictures and a bottom reel lists the detail pictures of the selected one. The main picture shows
 * the current selection, with numbered flag labels marking each detail's position. Picture_Click
 * and Detail_Click are the central selection path: they save the info panel's edits for the
 * outgoing selection, show the new image, rebuild the details and flags, and bind the matching
 * info panel. Creation dialogs, reel drag and drop (reorder or trash) and the deletion methods
 * persist through the protocol's XPO session, then reload the reels and reselect.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PririRa.BO;
using DevExpress.XtraEditors.Controls;
using DevExpress.Xpo;
using DevExpress.Utils;
using DevExpress.Utils.Animation;
using DevExpress.Utils.Controls;
using DevExpress.LookAndFeel;
using System.Linq;
using PririRa.Shared;
using FENNELIX.Settings;
using IxreTro.Module.Settings;
using AForge.Video.DirectShow;
using System.Reflection;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.Data.Linq;

namespace IxreTro.Module.Win.WinForms {
    public partial class MainForm : XtraForm {

        /// <summary>
        /// Gap in pixels placed right of the main picture before the info panels, and below the
        /// back button when a detail is shown.
        /// </summary>
        const int defaultControlPadding = 10;

        /// <summary>
        /// Layout of the overview reel, passed to controlReel.Init: offset of the first element,
        /// element size and spacing in pixels. 184x138 is the same 4:3 size as the thumbnails.
        /// </summary>
        const int picReelFirstX = 10;
        const int picReelFirstY = 15;
        const int picReelPicWidth = 184;
        const int picReelPicHeight = 138;
        const int picReelPadding = 5;

        /// <summary>
        /// Same layout values for the detail reel, which uses smaller 133x100 elements and wider
        /// spacing.
        /// </summary>
        const int detailReelFirstX = 15;
        const int detailReelFirstY = 15;
        const int detailReelPicWidth = 133;
        const int detailReelPicHeight = 100;
        const int detailReelPadding = 15;

        /// <summary>
        /// Every reel element, overview or detail, gets a thumbnail of this size; the PictureEdit
        /// then zooms it to the control's own size.
        /// </summary>
        const int thumbImageWidth = 184;
        const int thumbImageHeight = 138;

        /// <summary>
        /// The main picture's height is this share of splitMetaInfos.Panel1's height, and its width
        /// is 4/3 of that height. For example, a panel height of 300 gives a height of 249 and a
        /// width of 332.
        /// </summary>
        const double mainPictureHeightToVisibleContentAreaRatio = 0.83;
        const int mainPictureTop = 15;
        /// <summary>
        /// Computed once in CreateMainPictureEdit. They convert between click or flag pixels on the
        /// main picture and the 0..1 fractions stored in FlagX and FlagY.
        /// </summary>
        int mainPictureHeight;
        int mainPictureWidth;
        int mainPictureLeft;

        /// <summary>
        /// Drag bounds for flag labels, given as fractions of the main picture and passed to
        /// DraggableExt.MakeDraggable.
        /// </summary>
        const double flagBoundLeft = 0.0;
        const double flagBoundTop = 0.0;
        const double flagBoundRight = 0.965;
        const double flagBoundBottom = 0.965;

        /// <summary>
        /// Fixed pixel size of every flag label.
        /// </summary>
        const int flagWidth = 40;
        const int flagHeight = 20;

        /// <summary>
        /// Abort callback that Image.GetThumbnailImage requires. It always returns false, so
        /// thumbnail creation is never cancelled.
        /// </summary>
        Image.GetThumbnailImageAbort getThumbnailImageAbort = new Image.GetThumbnailImageAbort(() => false);

        /// <summary>
        /// Screen cursor position taken in Picture_DragBegins. Picture_DragEnded compares the drop
        /// position with it to get the drag direction and distance.
        /// </summary>
        Point cursorPosAtDragStart;
        DevExpress.XtraEditors.PictureEdit mainPictureBox;
        /// <summary>
        /// Reel control that is currently selected. Its Tag holds the selected Picture or
        /// DetailPicture, and SelectedPicture reads it from there.
        /// </summary>
        DevExpress.XtraEditors.PictureEdit selectedPictureBox;
        /// <summary>
        /// One label per detail of the displayed overview picture, created only when that picture's
        /// image is available. LoadDetailPictures replaces the list; several paths dispose the
        /// labels before a reload.
        /// </summary>
        private List<DraggableLabel> flagControls;

        /// <summary>
        /// Record currently shown in the main picture. MainPictureMode reads it to tell whether the
        /// display mode is changing.
        /// </summary>
        PictureBase currentDisplayedPicture = null;

        /// <summary>
        /// Set while DeleteDetail_SelectNew and DeletePicture reselect.
        /// StoreInfosBeforeChangingPicture then skips writing panel edits into a record that is
        /// being deleted or renumbered.
        /// </summary>
        bool callingFromDeleteDetailSelectNew = false;
        bool callingFromDeletePicture = false;

        /// <summary>
        /// Last non-null Protocol assigned. All queries, sessions and commits use it.
        /// </summary>
        Protocol currentProtocol;
        /// <summary>
        /// Last overview picture selected by Picture_Click. PictureValuesFromPrevious copies its
        /// fields into new pictures.
        /// </summary>
        Picture previousPicture = null;
        DetailPicture previousDetail = null;

        public MainForm() {
            InitializeComponent();
        }

        Protocol _Protocol;
        public Protocol Protocol {
            get {
                return _Protocol;
            }
            // Assigning the instance already held does nothing. Assigning null stores null but
            // leaves currentProtocol and the header label on the previous protocol.
            set {
                if (object.ReferenceEquals(value, _Protocol))
                    return;

                _Protocol = value;
                if (_Protocol != null) {
                    currentProtocol = _Protocol;
                    OnLoadProtocol();
                }
            }
        }

        /// <summary>
        /// Header text is Commission.Bezeichnung, a slash, then Protocol.Bezeichnung. It needs a
        /// Protocol that has a Commission.
        /// </summary>
        void OnLoadProtocol() {
            lblAuftragsbezeichnung.Text = string.Format("{0} / {1}", Protocol.Commission.Bezeichnung, Protocol.Bezeichnung);
        }

        /// <summary>
        /// The order here matters. Both reels are initialised before LoadPictures adds controls.
        /// The main picture exists before Picture_Click shows an image in it and before its
        /// position is used to place the header label, back button and info panels.
        /// </summary>
        void MainForm_Load(object sender, EventArgs e) {
            picKeyboard.Image = SharedUtil.GetResourceImageByName("IxreTro.Module.Win.Resources.keyboard_64.png");
            LayoutHelper.FitFormToWorkingArea(this);

            controlReel.Init(picReelFirstX, picReelFirstY, picReelPicWidth, picReelPicHeight, picReelPadding, true);
            controlReelDetail.Init(
                detailReelFirstX,
                detailReelFirstY,
                detailReelPicWidth,
                detailReelPicHeight,
                detailReelPadding,
                false
            );

            // CreateMainPictureEdit sizes itself from splitMetaInfos.Panel1.Height, so it runs
            // after FitFormToWorkingArea has resized the form.
            CreateMainPictureEdit();
            LoadPictures();

            // Selecting the first picture also loads its details and flags. With an empty protocol
            // nothing is selected and selectedPictureBox stays null.
            if (controlReel.GetAllControls().Count > 0)
                Picture_Click(controlReel.GetControl(0), null);

            // Takes the main picture's screen X coordinate as the label's Left.
            lblAuftragsbezeichnung.Left = mainPictureBox.PointToScreen(new Point(0, 0)).X;
            lblAuftragsbezeichnung.Show();

            btnBackUebersicht.Left = mainPictureLeft;
            btnBackUebersicht.Top = mainPictureTop;
            // In overview mode the main picture sits at the same top-left as the back button and
            // covers it. MainPictureMode moves the main picture down to uncover the button while a
            // detail is shown.
            btnBackUebersicht.SendToBack();

            // Both info panels share one spot right of the main picture; DisplayBildinfos keeps
            // only one of them visible.
            pictureInfos.Top = mainPictureBox.Top;
            pictureInfos.Left = mainPictureBox.Right + defaultControlPadding;

            detailInfos.Location = pictureInfos.Location;
        }

        /// <summary>
        /// Builds the non-draggable main PictureEdit inside splitMetaInfos.Panel1. It also
        /// registers a slide-fade transition for it, which DisplayPictureInMain uses to animate
        /// image changes.
        /// </summary>
        void CreateMainPictureEdit() {
            mainPictureHeight = (int)(mainPictureHeightToVisibleContentAreaRatio * splitMetaInfos.Panel1.Height);
            mainPictureWidth = (int)(4.0 / 3.0 * mainPictureHeight);
            mainPictureLeft = picReelFirstX;

            // Passing null for the record and false for dragging leaves the main picture without a
            // thumbnail, caption or drag handlers.
            mainPictureBox = CreatePictureEdit(splitMetaInfos.Panel1, mainPictureLeft, mainPictureTop, mainPictureWidth, mainPictureHeight, null, false);
            mainPictureBox.Click += mainPictureBox_Click;

            Transition transition = new Transition();
            transition.Control = mainPictureBox;
            transition.TransitionType = new SlideFadeTransition();
            transition.ShowWaitingIndicator = DefaultBoolean.False;

            transitionManager.Transitions.Add(transition);
        }

        /// <summary>
        /// Returns null until MainForm_Load has run.
        /// </summary>
        public PictureEdit GetMainPictureBox() {
            return mainPictureBox;
        }

        /// <summary>
        /// Copies seven descriptive fields from the last selected overview picture into a new one.
        /// It does nothing when no picture has been selected yet.
        /// </summary>
        void PictureValuesFromPrevious(Picture pic) {
            if (previousPicture != null) {
                pic.Ausrichtung = previousPicture.Ausrichtung;
                pic.Bezeichnung = previousPicture.Bezeichnung;
                pic.BezeichnungZusatz = previousPicture.BezeichnungZusatz;
                pic.Kilometrierung = previousPicture.Kilometrierung;
                pic.Objekt = previousPicture.Objekt;
                pic.Stockwerk = previousPicture.Stockwerk;
                pic.Strassenabschnitt = previousPicture.Strassenabschnitt;
            }
        }

        void DetailValuesFromPrevious(DetailPicture detail) {
            if (previousDetail != null) {
            }
        }

        /// <summary>
        /// Callback given to CameraForm as StorePicture. The new Number is one more than the
        /// protocol's highest Number, or 1 when there are none; existing numbers 1, 2 and 5 give 6.
        /// After the commit the reel is rebuilt and the new picture selected. That selection also
        /// saves the previous selection's panel edits.
        /// </summary>
        void StorePicture(Bitmap bmp, params object[] args) {
            var maxPicNumber = new XPQuery<Picture>(currentProtocol.Session)
                .Where(p => p.Protocol == Protocol)
                .OrderByDescending(p => p.Number).FirstOrDefault();

            int picNumber;

            if (maxPicNumber == null)
                picNumber = 1;
            else
                picNumber = maxPicNumber.Number + 1;

            Picture newPic = new Picture(currentProtocol.Session) {
                Number = picNumber,
                Aufnahmedatum = DateTime.Now,
                Image = bmp,
                Protocol = currentProtocol,
                Title = string.Format("Neues Bild {0}", picNumber)
            };

            PictureValuesFromPrevious(newPic);

            newPic.Save();
            newPic.Session.CommitTransaction();

            LoadPictures();
            Picture_Click(GetPictureEditForPicture(newPic), null);
        }

        /// <summary>
        /// Creates an overview picture that refers to an external file by number instead of holding
        /// an image. Max over nullable ints gives null for an empty protocol, so the first Number
        /// is 0 + 1 = 1.
        /// </summary>
        void CreatePictureExt(string extPictureNumber) {
            var newPic = new Picture(currentProtocol.Session) {
                Protocol = Protocol,
                Number = (currentProtocol.Session.Query<Picture>()
                    .Where(p => p.Protocol == Protocol)
                    .Max(p => (int?)p.Number) ?? 0) + 1,
                Aufnahmedatum = DateTime.Now,
                Title = string.Format("Externes Bild {0}", extPictureNumber),
                Image = null,
                External = true,
                ExternalPictureNumber = extPictureNumber
            };

            PictureValuesFromPrevious(newPic);

            newPic.Save();
            newPic.Session.CommitTransaction();

            // The resize of the external file runs after the record is committed. Any exception is
            // caught, so the picture is kept and shown even when the file is missing or fails.
            try {
                var externalDir = AppSettingsManager.GetInstance(newPic.Session.DataLayer).GetValue<string>(SettingsHandler.ExternalPictureDirectory, SharedUtil.DefaultExtPicFolder);
                var fullpath = ImageIO.GetExtPictureFullPath(extPictureNumber, externalDir);
                ImageIO.ResizeBitmapFile(fullpath);
            }
            catch (Exception) { }

            LoadPictures();
            Picture_Click(GetPictureEditForPicture(newPic), null);
        }

        /// <summary>
        /// NewPictureForm chooses between external picture numbers and the camera; Cancel aborts
        /// before anything is saved.
        /// </summary>
        void btnNewPicture_Click(object sender, EventArgs e) {
            var dal = currentProtocol.Session.DataLayer;
            string externalPicDir = AppSettingsManager.GetInstance(dal).GetValue<string>(SettingsHandler.ExternalPictureDirectory, SharedUtil.DefaultExtPicFolder);

            NewPictureForm npForm = new NewPictureForm(externalPicDir);
            var result = npForm.ShowDialog();

            // A form shown modally closes as soon as its DialogResult is anything but None, so it
            // is reset after each child dialog.
            DialogResult = DialogResult.None;

            if (result == DialogResult.Cancel)
                return;

            // Saves the current panel edits first, because both creation paths below reload the
            // reel and reselect.
            StoreInfosBeforeChangingPicture();

            // Each external number becomes its own picture, created and selected in turn, so the
            // last one ends up selected. On the camera path CameraForm hands each stored bitmap to
            // StorePicture.
            if (npForm.UseExtPicture) {
                foreach (var itm in npForm.ExtPictureNumbers) {
                    CreatePictureExt(itm);
                }
            }
            else {
                CameraForm camForm = new CameraForm();
                camForm.StorePicture = StorePicture;
                result = camForm.ShowDialog();

                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// CameraForm callback for detail shots. args must be { Rissklasse, double scaledX, double
        /// scaledY }, as set up in mainPictureBox_Click. The detail belongs to the picture in
        /// selectedPictureBox. Number is that picture's current detail count; Index is one past the
        /// highest existing Index, so Indexes 1, 2 and 4 give 5, and no details gives 1.
        /// </summary>
        void StoreDetail(Bitmap bmp, params object[] args) {
            Picture pic = (Picture)selectedPictureBox.Tag;
            Rissklasse rissklasse = (Rissklasse)args[0];
            double scaledX = (double)args[1];
            double scaledY = (double)args[2];

            var maxDetailIndex = new XPQuery<DetailPicture>(currentProtocol.Session).Where(dp => dp.Picture == pic).Max(dp => (int?)dp.Index) ?? 0;

            DetailPicture newDet = new DetailPicture(currentProtocol.Session) {
                Picture = pic,
                Number = pic.DetailPictures.Count,
                Aufnahmedatum = DateTime.Now,
                FlagX = scaledX,
                FlagY = scaledY,
                Image = bmp,
                External = false,
                Rissklasse = rissklasse,
                ShowInReport = true,
                Index = maxDetailIndex+1
            };

            DetailValuesFromPrevious(newDet);

            newDet.Save();
            newDet.Session.CommitTransaction();
        }

        /// <summary>
        /// Same as StoreDetail, but for an external detail file and without a bitmap. After the
        /// resize attempt the record is saved and committed a second time so that ShowInReport
        /// reflects the result.
        /// </summary>
        void CreateDetailWithExtPicture(string extPictureNumber, Rissklasse rissklasse, double scaledX, double scaledY) {
            Picture pic = (Picture)selectedPictureBox.Tag;

            var maxDetailIndex = new XPQuery<DetailPicture>(currentProtocol.Session).Where(dp => dp.Picture == pic).Max(dp => (int?)dp.Index) ?? 0;

            DetailPicture newDet = new DetailPicture(currentProtocol.Session) {
                Picture = pic,
                Number = pic.DetailPictures.Count,
                Aufnahmedatum = DateTime.Now,
                FlagX = scaledX,
                FlagY = scaledY,
                Image = null,
                External = true,
                ExternalPictureNumber = extPictureNumber,
                Rissklasse = rissklasse,
                Index = maxDetailIndex + 1
            };

            DetailValuesFromPrevious(newDet);

            newDet.Save();
            newDet.Session.CommitTransaction();

            try {
                var externalDir = AppSettingsManager.GetInstance(newDet.Session.DataLayer).GetValue<string>(SettingsHandler.ExternalPictureDirectory, SharedUtil.DefaultExtPicFolder);
                var fullpath = ImageIO.GetExtPictureFullPath(extPictureNumber, externalDir);
                ImageIO.ResizeBitmapFile(fullpath);
            }
            catch (Exception) { }

            var imgToShow = newDet.Image;

            // ShowInReport takes the value of HasExternalImage() after the resize attempt, not a
            // fixed true as in StoreDetail.
            newDet.ShowInReport = newDet.HasExternalImage();

            newDet.Save();
            newDet.Session.CommitTransaction();
        }

        /// <summary>
        /// Used after a detail was added. It disposes the current flags; LoadDetailPictures then
        /// replaces the list and rebuilds the detail reel and flags for the selected picture.
        /// </summary>
        void DisposeFlagsAndLoadDetailPictures() {
            if (flagControls != null) {
                foreach (var lbl in flagControls)
                    lbl.Dispose();
            }

            LoadDetailPictures((Picture)selectedPictureBox.Tag);
        }

        /// <summary>
        /// Clicking the main picture while an overview picture is selected starts a new detail at
        /// the click point. It is ignored when nothing is selected, when a detail is shown, or when
        /// an external picture's image is missing.
        /// </summary>
        void mainPictureBox_Click(object sender, EventArgs e) {
            if (selectedPictureBox == null)
                return;

            if (selectedPictureBox.Tag is Picture) {
                var pic = (Picture)selectedPictureBox.Tag;

                if (pic.External && !pic.HasExternalImage())
                    return;

                var clickLoc = mainPictureBox.PointToClient(Cursor.Position);

                // The click is stored as fractions of the main picture size. A click at (166, 83)
                // on a 332x249 picture gives 0.5 and about 0.333, which LoadDetailPictures turns
                // back into flag pixels.
                var scaledX = (double)clickLoc.X / mainPictureWidth;
                var scaledY = (double)clickLoc.Y / mainPictureHeight;

                string externalPicDir = AppSettingsManager.GetInstance(pic.Session.DataLayer).GetValue<string>(SettingsHandler.ExternalPictureDirectory, SharedUtil.DefaultExtPicFolder);

                // NewDetailForm supplies the Rissklasse and, for external use, a single picture
                // number.
                NewDetailForm ndForm = new NewDetailForm(pic.FreitextRissklasse, externalPicDir);
                var result = ndForm.ShowDialog();

                DialogResult = DialogResult.None;

                if (result == DialogResult.Cancel)
                    return;

                // The external path reloads details right away. The camera path reloads only when
                // CameraForm returns OK, since StoreDetail may not have run otherwise.
                if (ndForm.UseExtPicture) {
                    CreateDetailWithExtPicture(ndForm.ExtPictureNumber, ndForm.Rissklasse, scaledX, scaledY);

                    DisposeFlagsAndLoadDetailPictures();
                }
                else {
                    CameraForm camForm = new CameraForm();
                    camForm.StorePicture = StoreDetail;
                    camForm.StorePictureArgs = new object[] { ndForm.Rissklasse, scaledX, scaledY };
                    result = camForm.ShowDialog();

                    DialogResult = DialogResult.None;

                    if (result == DialogResult.OK)
                        DisposeFlagsAndLoadDetailPictures();
                }

            }

        }

        /// <summary>
        /// A magenta border marks the selection; deselected elements return to the dark grey set in
        /// CreatePictureEdit.
        /// </summary>
        void ChangeSelectionBorder(PictureEdit picEdit, bool selected) {
            if (selected) {
                picEdit.Properties.Appearance.BorderColor = Color.Magenta;
            }
            else {
                picEdit.Properties.Appearance.BorderColor = Color.FromArgb(32, 32, 32);
            }
        }

        /// <summary>
        /// Control.DoubleBuffered is protected, so it is set through reflection on controls this
        /// form does not subclass. Double buffering reduces flicker while an element is dragged.
        /// </summary>
        public static void SetDoubleBuffered(Control c) {
            PropertyInfo aProp =
                  typeof(Control).GetProperty(
                        "DoubleBuffered",
                        BindingFlags.NonPublic | BindingFlags.Instance);

            aProp.SetValue(c, true, null);
        }

        /// <summary>
        /// Builds either a reel element or the main picture. Tag holds the record, and every
        /// handler maps a control back to its Picture or DetailPicture through it. LoadPictures and
        /// LoadDetailPictures pass no parent and a zero position and size, and leave placement to
        /// the reel.
        /// </summary>
        PictureEdit CreatePictureEdit(Control parent, int x, int y, int w, int h, PictureBase picture, bool makeDraggable=true) {

            var picEdit = new DraggablePictureEdit() {
                Parent = parent,
                DragParent = this, 
                Location = new Point(x, y),
                Size = new Size(w, h),
                ReadOnly = true,
                BackColor = Color.Black,
                Tag = picture
            };

            picEdit.LookAndFeel.UseDefaultLookAndFeel = false;
            picEdit.LookAndFeel.Style = LookAndFeelStyle.Flat;
            picEdit.Properties.BorderStyle = BorderStyles.Simple;
            picEdit.Properties.Appearance.BorderColor = Color.FromArgb(32, 32, 32);
            picEdit.Properties.SizeMode = PictureSizeMode.Zoom;

            if (picture != null) {
                // Needs a non-null picture.Image and shows only a 184x138 copy of it. The caption
                // reads "Number: Title", for example "3: Front", or just "3" when Title is null.
                picEdit.Image = picture.Image.GetThumbnailImage(thumbImageWidth, thumbImageHeight, getThumbnailImageAbort, new IntPtr(0));
                picEdit.Properties.Caption.Appearance.BackColor = Color.FromArgb(128, 0,0,0);
                picEdit.Properties.Caption.Appearance.FontStyleDelta = FontStyle.Bold;
                picEdit.Properties.Caption.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
                picEdit.Properties.Caption.Appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;

                picEdit.Properties.Caption.Text = picture.Number.ToString();

                if (picture.Title != null)
                    picEdit.Properties.Caption.Text += string.Format(": {0}", picture.Title);
            }

            // Reel elements get double buffering, drag begin and end handlers, and drag bounds of
            // 0 to 0.98.
            if (makeDraggable) {
                SetDoubleBuffered(picEdit);

                picEdit.CustomMouseDown += Picture_DragBegins;
                picEdit.CustomMouseUp += Picture_DragEnded;

                DraggableExt.MakeDraggable(picEdit, 0.0, 0.0, 0.98, 0.98);
            }

            return picEdit;
        }

        /// <summary>
        /// Only the start position is needed; direction and distance are worked out when the drag
        /// ends.
        /// </summary>
        void Picture_DragBegins(object sender, int adjustedX, int adjustedY, double scaledX, double scaledY) {
            cursorPosAtDragStart = Cursor.Position;
        }

        /// <summary>
        /// Recursive hit test in the container's client coordinates. It returns the deepest visible
        /// child whose bounds hold pos, shifting pos into each child's coordinates on the way down.
        /// The first match in Controls order, the topmost in z-order, wins, and the result is null
        /// when no child matches.
        /// </summary>
        public static Control FindControlAtPoint(Control container, Point pos) {
            Control child;
            foreach (Control c in container.Controls) {
                if (c.Visible && c.Bounds.Contains(pos)) {
                    child = FindControlAtPoint(c, new Point(pos.X - c.Left, pos.Y - c.Top));
                    if (child == null) return c;
                    else return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the screen cursor to the form's client coordinates. It returns null when the cursor
        /// is outside the form.
        /// </summary>
        public static Control FindControlAtCursor(Form form) {
            Point pos = Cursor.Position;
            if (form.Bounds.Contains(pos))
                return FindControlAtPoint(form, form.PointToClient(Cursor.Position));
            return null;
        }

        /// <summary>
        /// Moves source into target's place among its siblings and renumbers them all 1..n. With A1
        /// B2 C3 D4, dropping D on B gives dropBefore true and A D B C. Dropping A on C gives
        /// dropBefore false; after removing A, C sits at index 1, so A goes in at 2, giving B C A
        /// D.
        /// </summary>
        object DropPictureOnPicture(PictureBase source, PictureBase target) {


            List<PictureBase> pictures;

            // The siblings of a detail are the details of target's parent, ordered by Number; the
            // siblings of an overview picture are all pictures of the protocol.
            if (source.GetType() == typeof(DetailPicture)) {
                var parent = ((DetailPicture)target).Picture;
                pictures = new XPQuery<DetailPicture>(currentProtocol.Session)
                    .Where(p => p.Picture == parent)
                    .OrderBy(p => p.Number)
                    .Cast<PictureBase>()
                    .ToList();
            }
            else {
                pictures = new XPQuery<Picture>(currentProtocol.Session)
                    .Where(p => p.Protocol == Protocol)
                    .OrderBy(p => p.Number)
                    .Cast<PictureBase>()
                    .ToList();
            }

            var dropBefore = pictures.IndexOf(target) < pictures.IndexOf(source);

            pictures.Remove(source);

            var targetInd = pictures.IndexOf(target);
            if (!dropBefore)
                targetInd += 1;

            pictures.Insert(targetInd, source);

            for (int i = 0; i < pictures.Count; i++) {
                pictures[i].Number = i + 1;
                pictures[i].Save();
            }

            // A single commit through the shared session writes all saved numbers.
            if (pictures.Count > 0) {
                pictures[0].Session.CommitTransaction();
            }

            // The dragged control is disposed and the matching reel reloaded. The new control for
            // source is returned so the caller can select it.
            var deletedControl = GetPictureEditForPicture(source);
            deletedControl.Dispose();

            // A detail reorder reloads only the detail reel and flags. A picture reorder reloads
            // the overview reel and keeps the detail reel by passing false.
            if (source.GetType() == typeof(DetailPicture)) {
                DeleteFlags();
                LoadDetailPictures(((DetailPicture)source).Picture);
            }
            else {
                LoadPictures(false);
            }

            return GetPictureEditForPicture(source);
        }

        /// <summary>
        /// Straight-line distance in pixels.
        /// </summary>
        double Distance(Point a, Point b) {
            return Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2));
        }

        /// <summary>
        /// Ends a reel drag in one of three ways: delete over the trash can, reorder onto another
        /// element, or snap back.
        /// </summary>
        void Picture_DragEnded(object sender, int adjustedX, int adjustedY, double scaledX, double scaledY) {
            // Trash can bounds in screen coordinates, compared with Cursor.Position.
            var trashRect = new Rectangle(picTrashcan.PointToScreen(picTrashcan.Location), picTrashcan.Size);

            var draggedPictureObject = ((PictureEdit)sender).Tag;
            var moveDirection = 0;

            // Drag direction as bit flags: 1 up, 4 down, 8 left, 2 right. A drag up and to the
            // left gives 9; no movement gives 0.
            if (Cursor.Position.Y < cursorPosAtDragStart.Y) moveDirection |= 1;
            else if (Cursor.Position.Y > cursorPosAtDragStart.Y) moveDirection |= 4;
            if (Cursor.Position.X < cursorPosAtDragStart.X) moveDirection |= 8;
            else if (Cursor.Position.X > cursorPosAtDragStart.X) moveDirection |= 2;

            if (trashRect.Contains(Cursor.Position)) {
                DeletePictureEdit((PictureEdit)sender);
            }
            else {
                // Starts as the dragged control, so that control is reselected when no reorder
                // takes place.
                var controlAtCursor = sender;

                ((Control)sender).SendToBack();
                // The dragged control is pushed to the back only around this hit test, so
                // FindControlAtCursor reports what lies beneath it.
                var actualMouseControl = FindControlAtCursor(this);
                ((Control)sender).BringToFront();

                PictureBase newPosPictureObject = null;

                // The reel is rebuilt, the parent picture of the current selection reselected, and
                // the dragged control discarded.
                if (actualMouseControl == null) { // no pictures behind
                    Picture parentPic = SelectedPicture is Picture ? (Picture)SelectedPicture : ((DetailPicture)SelectedPicture).Picture;
                    LoadPictures();
                    Picture_Click(GetPictureEditForPicture(parentPic), null);

                    ((DraggablePictureEdit)sender).Dispose();
                }
                else {

                    // Over another element its Tag is the drop target. Over empty reel area, the
                    // element closest to the cursor is used instead.
                    if (actualMouseControl is PictureEdit)
                        newPosPictureObject = (PictureBase)((PictureEdit)actualMouseControl).Tag;
                    else if (actualMouseControl.Parent is ControlReel) {
                        var reel = (ControlReel)actualMouseControl.Parent;

                        // Short drags snap back. IsNegligibleDrag must be false and the cursor
                        // must travel more than half of ElementDistance; with an ElementDistance
                        // of 140 that is over 70 pixels.
                        if (!reel.IsNegligibleDrag((ControlBase)sender, moveDirection) && Distance(cursorPosAtDragStart, Cursor.Position) > reel.ElementDistance/2.0) {
                            var closestControl = reel.GetClosest(Cursor.Position, (ControlBase)sender);
                            if (closestControl != null)
                                newPosPictureObject = (PictureBase)((PictureEdit)closestControl).Tag;
                        }

                    }

                    // Reordering needs both records to be the same type. A Picture dropped on a
                    // DetailPicture, or the reverse, is undone.
                    if (newPosPictureObject != null && newPosPictureObject.GetType() == draggedPictureObject.GetType()) {
                        controlAtCursor = DropPictureOnPicture((PictureBase)draggedPictureObject, newPosPictureObject);
                    }
                    else {
                        DraggableExt.UndoDrag((IDraggable)sender);
                    }
                    controlReel.RemoveDummy();
                    controlReelDetail.RemoveDummy();

                    // After a reorder controlAtCursor is the rebuilt control for the dragged
                    // record; otherwise it is the dragged control itself.
                    if (draggedPictureObject is DetailPicture)
                        Detail_Click(controlAtCursor, null);
                    else
                        Picture_Click(controlAtCursor, null);
                }
                
            }
            

        }

        /// <summary>
        /// Picture or DetailPicture behind the selected reel element, or null before the first
        /// selection.
        /// </summary>
        PictureBase SelectedPicture {
            get {
                if (selectedPictureBox != null)
                    return (PictureBase)selectedPictureBox.Tag;
                return null;
            }
        }


        /// <summary>
        /// Matches by reference on Tag, searching the detail reel for details and the overview reel
        /// otherwise. It returns null when no element holds that instance.
        /// </summary>
        PictureEdit GetPictureEditForPicture(PictureBase pic) {

            List<ControlBase> controls = null;
            if (pic is DetailPicture)
                controls = controlReelDetail.GetAllControls();
            else
                controls = controlReel.GetAllControls();

            foreach (var ctrl in controls) {
                if (ctrl.Tag == pic)
                    return (PictureEdit)ctrl;
            }
            return null;
        }

        /// <summary>
        /// Matches by Number within one reel, where the first match wins. It is used where the
        /// record instance is not at hand, and returns null if no element matches.
        /// </summary>
        PictureEdit GetPictureEditForPicture(int number, bool detail) {
            List<ControlBase> controls = null;
            if (detail)
                controls = controlReelDetail.GetAllControls();
            else
                controls = controlReel.GetAllControls();

            foreach (var ctrl in controls) {
                if (((PictureBase)ctrl.Tag).Number == number)
                    return (PictureEdit)ctrl;
            }
            return null;
        }

        /// <summary>
        /// Closes the gap at startAt by moving each later detail down one. Deleting 2 of 1..4 turns
        /// 3 into 2 and 4 into 3. A newSelectedDetailNumber among them is remapped the same way and
        /// returned.
        /// </summary>
        int RenumberDetails(Picture parent, int startAt, int newSelectedDetailNumber) {
            var details = new XPQuery<DetailPicture>(currentProtocol.Session)
                .Where(p => p.Picture == parent && p.Number > startAt)
                .OrderBy(p => p.Number);

            foreach (DetailPicture det in details) {
                if (newSelectedDetailNumber == det.Number)
                    newSelectedDetailNumber = startAt;
                det.Number = startAt;
                startAt++;
                det.Save();
            }

            if (details.Count() > 0) {
                details.First().Session.CommitTransaction();
            }

            return newSelectedDetailNumber;
        }

        /// <summary>
        /// A number of 0 selects the first detail in the reel, if there is one. The flag stops
        /// Detail_Click from writing panel edits into a record that is being deleted or renumbered.
        /// </summary>
        void DeleteDetail_SelectNew(int newSelectedDetailNumber) {
            callingFromDeleteDetailSelectNew = true;

            PictureEdit selectPic = null;

            if (newSelectedDetailNumber == 0) {
                if (controlReelDetail.GetAllControls().Count > 0)
                    selectPic = (PictureEdit)controlReelDetail.GetControl(0);
            }
            else
                selectPic = GetPictureEditForPicture(newSelectedDetailNumber, true);

            if (selectPic != null)
                Detail_Click(selectPic, null);

            callingFromDeleteDetailSelectNew = false;
        }

        /// <summary>
        /// Unlike the inline disposal loops, this also empties the list.
        /// </summary>
        void DeleteFlags() {
            if (flagControls != null) {
                foreach (var lbl in flagControls)
                    lbl.Dispose();
                flagControls.Clear();
            }
        }

        /// <summary>
        /// Deletes a detail and renumbers its later siblings.
        /// </summary>
        void DeleteDetail(DetailPicture detail) {

            // The selection's own number is the default, and it is remapped by the renumbering
            // below.
            int newSelectedDetailNumber = SelectedPicture.Number;

            var parentPic = detail.Picture;

            // For a selected detail, the nearest lower-numbered detail is chosen. With none below,
            // the number stays the deleted one's, and the next detail takes that number. Deleting
            // selected 3 of 1..4 selects 2; deleting selected 1 of 1..3 selects the former 2, now
            // numbered 1.
            if (SelectedPicture == detail) {
                var firstOfAbove = parentPic.DetailPictures.Where(p => p.Number < detail.Number).OrderByDescending(p => p.Number);

                if (firstOfAbove.FirstOrDefault() != null)
                    newSelectedDetailNumber = firstOfAbove.FirstOrDefault().Number;

                newSelectedDetailNumber = RenumberDetails(parentPic, detail.Number, newSelectedDetailNumber);

                detail.Delete();

                // When no details are left, the parent picture is reselected, which also switches
                // the main picture back to overview mode.
                if (parentPic.DetailPictures.Count == 0) {
                    Picture_Click(GetPictureEditForPicture(parentPic), null);
                }
                else {
                    DeleteFlags();
                    LoadDetailPictures(parentPic);
                    DeleteDetail_SelectNew(newSelectedDetailNumber);
                }
            }
            else {
                // The flag is found by Number, so this runs before RenumberDetails changes the
                // numbers.
                var lblToRemove = flagControls.FirstOrDefault(f => ((DetailPicture)f.Tag).Number == detail.Number);
                flagControls.Remove(lblToRemove);
                lblToRemove.Dispose();

                newSelectedDetailNumber = RenumberDetails(parentPic, detail.Number, newSelectedDetailNumber);
                detail.Delete();

                DeleteFlags();
                LoadDetailPictures(parentPic);

                // The selection moves only when a detail was selected. A selected overview picture
                // stays as it is.
                if (SelectedPicture is DetailPicture)
                    DeleteDetail_SelectNew(newSelectedDetailNumber);
            }

            return;
        }

        /// <summary>
        /// Deletes an overview picture and its details, then shifts every higher Number down by
        /// one.
        /// </summary>
        void DeletePicture(Picture pic) {
            callingFromDeletePicture = true;

            int newSelectedPictureNumber = 0;

            var deleteSelected = SelectedPicture is DetailPicture && ((DetailPicture)SelectedPicture).Picture == pic;

            // If the deleted picture or one of its details was selected, the nearest
            // lower-numbered picture is chosen. 0 stands for the first picture in the reel, which
            // is what deleting picture 1 leads to.
            if (SelectedPicture == pic || deleteSelected) {
                if (pic.Number > 1) {
                    var firstAbove = new XPQuery<Picture>(currentProtocol.Session)
                        .Where(p => p.Protocol == Protocol && p.Number < pic.Number)
                        .OrderByDescending(p => p.Number);

                    if (firstAbove.FirstOrDefault() != null)
                        newSelectedPictureNumber = firstAbove.FirstOrDefault().Number;

                }
            }
            else {
                newSelectedPictureNumber = SelectedPicture.Number;
            }

            // Details are deleted from the last index down, so the loop stays valid even if each
            // deletion removes an item from the collection.
            for (int j = pic.DetailPictures.Count - 1; j >= 0; j--)
                pic.DetailPictures[j].Delete();


            // Renumber pictures above pic
            var picsAbove = new XPQuery<Picture>(currentProtocol.Session)
                .Where(p => p.Protocol == Protocol && p.Number > pic.Number).OrderBy(p => p.Number);

            var renumber = pic.Number;

            pic.Delete();

            // The selection number is remapped along the way. Deleting 3 of 1..5 while 5 is
            // selected turns 4 into 3 and 5 into 4, and selects 4.
            foreach (Picture aPic in picsAbove) {
                if (newSelectedPictureNumber == aPic.Number) newSelectedPictureNumber = renumber;
                aPic.Number = renumber;
                renumber++;
                aPic.Save();
            }

            if (picsAbove.Count() > 0) {
                picsAbove.First().Session.CommitTransaction();
            }

            // The detail reel is cleared only when the selection is an overview picture or belongs
            // to the deleted picture.
            LoadPictures(SelectedPicture is Picture || deleteSelected);

            if (newSelectedPictureNumber == 0 && (SelectedPicture is Picture || deleteSelected)) {
                if (controlReel.GetAllControls().Count > 0)
                    Picture_Click(controlReel.GetControl(0), null);
            }
            else {
                var pictureToSelect = new XPQuery<Picture>(currentProtocol.Session)
                    .Where(p => p.Protocol == Protocol)
                    .Where(p => p.Number == newSelectedPictureNumber)
                    .FirstOrDefault();

                if (pictureToSelect != null) {
                    var newCtrl = GetPictureEditForPicture(pictureToSelect);
                    Picture_Click(newCtrl, null);
                }
            }

            callingFromDeletePicture = false;
        }

        /// <summary>
        /// The control is disposed first, so the reloads that follow no longer include it.
        /// </summary>
        void DeletePictureEdit(PictureEdit picEdit) {
            var picture = picEdit.Tag;
            picEdit.Dispose();

            if (picture is DetailPicture)
                DeleteDetail((DetailPicture)picture);
            else
                DeletePicture((Picture)picture);
        }

        /// <summary>
        /// Flag label placed as a child of the main picture at pixel position (x, y) and captioned
        /// with the detail's Number. It can be dragged within the flag bounds, and Flag_DragEnded
        /// saves its new position.
        /// </summary>
        DraggableLabel CreateFlagLabelControl(int x, int y, DetailPicture pic) {
            var lbl = new DraggableLabel() {
                Parent = mainPictureBox,
                DragParent = mainPictureBox,
                Location = new Point(x, y),
                Tag = pic,
                Text = string.Format("{0}", pic.Number)
            };
            lbl.AutoSizeMode = LabelAutoSizeMode.None;
            lbl.Size = new Size(flagWidth, flagHeight);
            lbl.Appearance.Font = new Font("Tahoma", 10, FontStyle.Bold);
            lbl.Appearance.ForeColor = Color.White;
            lbl.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            lbl.Appearance.TextOptions.VAlignment = VertAlignment.Top;

            lbl.Appearance.ImageAlign = ContentAlignment.MiddleCenter;

            lbl.CustomMouseUp += Flag_DragEnded;

            DraggableExt.MakeDraggable(lbl, flagBoundLeft, flagBoundTop, flagBoundRight, flagBoundBottom);

            return lbl;
        }

        /// <summary>
        /// The drag helper's scaled position is stored directly as FlagX and FlagY and committed at
        /// once.
        /// </summary>
        void Flag_DragEnded(object sender, int adjustedX, int adjustedY, double scaledX, double scaledY) {
            var pic = (DetailPicture)((DevExpress.XtraEditors.LabelControl)sender).Tag;

            pic.FlagX = scaledX;
            pic.FlagY = scaledY;

            pic.Save();
            pic.Session.CommitTransaction();
        }

        /// <summary>
        /// Pending session changes are committed first so that the query sees them. The overview
        /// reel is then rebuilt in Number order. selectedPictureBox is not updated here, so callers
        /// reselect afterwards.
        /// </summary>
        void LoadPictures(bool clearDetailReel = true) {
            ((UnitOfWork)currentProtocol.Session).CommitChanges();

            if (flagControls != null) {
                foreach (var lbl in flagControls)
                    lbl.Dispose();
            }

            // Callers pass false when the selected picture's details should stay on screen, as
            // after a picture reorder.
            if (clearDetailReel)
                controlReelDetail.Clear();

            controlReel.Clear();

            var qPictures = new XPQuery<Picture>(currentProtocol.Session)
                .Where(p => p.Protocol == currentProtocol)
                .OrderBy(p => p.Number);

            foreach (Picture pic in qPictures) {
                PictureEdit picEdit = CreatePictureEdit(null, 0, 0, 0, 0, pic);

                controlReel.Add(picEdit);
            }
        }

        /// <summary>
        /// Rebuilds the detail reel in Number order and creates a new flag list. Flags are created
        /// only when the parent has an image, that is when it is internal or its external file
        /// exists.
        /// </summary>
        void LoadDetailPictures(Picture parentPic) {
            ((UnitOfWork)currentProtocol.Session).CommitChanges();

            var qDetails = new XPQuery<DetailPicture>(currentProtocol.Session)
                .Where(d => d.Picture == parentPic)
                .OrderBy(d => d.Number);

            controlReelDetail.Clear();

            flagControls = new List<DraggableLabel>();
            foreach (DetailPicture det in qDetails) {
                PictureEdit picEdit = CreatePictureEdit(null, 0, 0, 0, 0, det);
                controlReelDetail.Add(picEdit);
                if (!parentPic.External || parentPic.HasExternalImage()) {
                    // Fractions become pixels on the main picture. FlagX 0.5 on a width of 332
                    // gives x = 166.
                    int x = (int)(det.FlagX * mainPictureWidth);
                    int y = (int)(det.FlagY * mainPictureHeight);
                    flagControls.Add(CreateFlagLabelControl(x, y, det));
                }
            }
        }

        /// <summary>
        /// Moves the main picture only when the mode changes. For a detail it goes below the back
        /// button; for an overview it goes back to mainPictureTop and covers the button again. It
        /// reads currentDisplayedPicture, so it must run before that field is updated.
        /// </summary>
        void MainPictureMode(bool detail) {
            if (detail) {
                if (currentDisplayedPicture is DetailPicture)
                    return;
                else
                    mainPictureBox.Top = btnBackUebersicht.Bottom + defaultControlPadding;
            }
            else {
                if (!(currentDisplayedPicture is DetailPicture))
                    return;
                else
                    mainPictureBox.Top = mainPictureTop;

                btnBackUebersicht.SendToBack();
            }
        }

        /// <summary>
        /// The mode is set first, then the record is stored. The image change happens between
        /// StartTransition and EndTransition so that the slide-fade animates from the old image to
        /// the new one. The main picture shows the full image, not a thumbnail.
        /// </summary>
        void DisplayPictureInMain(PictureBase pic) {
            if (pic is DetailPicture)
                MainPictureMode(true);
            else
                MainPictureMode(false);

            currentDisplayedPicture = pic;

            transitionManager.StartTransition(mainPictureBox);



            mainPictureBox.Image = pic.Image;


            transitionManager.EndTransition();
        }

        /// <summary>
        /// Moves the magenta border from the previous selection to picEdit and makes picEdit the
        /// selection.
        /// </summary>
        void SelectPictureBox(PictureEdit picEdit) {
            if (selectedPictureBox != null) {
                ChangeSelectionBorder(selectedPictureBox, false);
            }
            ChangeSelectionBorder(picEdit, true);

            selectedPictureBox = picEdit;
        }

        /// <summary>
        /// Binds the selected record to the matching info panel and hides the other panel.
        /// </summary>
        private void DisplayBildinfos() {
            if (SelectedPicture is Picture) {
                pictureInfos.Picture = (Picture)SelectedPicture;
                detailInfos.Visible = false;
                pictureInfos.Visible = true;
            }
            else {
                detailInfos.DetailPicture = (DetailPicture)SelectedPicture;
                pictureInfos.Visible = false;
                detailInfos.Visible = true;
            }
        }

        /// <summary>
        /// Writes the visible panel's edits back to the selected record before the selection
        /// changes or the form closes. It is skipped during deletion reselects, when nothing is
        /// selected, or when the record IsInvalidated.
        /// </summary>
        void StoreInfosBeforeChangingPicture() {
            if (callingFromDeleteDetailSelectNew || callingFromDeletePicture)
                return;

            if (SelectedPicture == null || SelectedPicture.IsInvalidated)
                return;

            if (SelectedPicture is Picture) {
                var prevExtNumber = pictureInfos.Picture.ExternalPictureNumber;
                pictureInfos.StorePictureInfos();

                // When an external picture's number changed, Image is set to null and whatever the
                // record's Image then returns is shown in its reel control.
                if (pictureInfos.Picture.External && pictureInfos.Picture.ExternalPictureNumber != prevExtNumber) {
                    pictureInfos.Picture.Image = null;
                    GetPictureEditForPicture(pictureInfos.Picture).Image = pictureInfos.Picture.Image;
                }
            }
            else {
                var prevExtNumber = detailInfos.DetailPicture.ExternalPictureNumber;
                detailInfos.StoreDetailInfos();

                if (detailInfos.DetailPicture.External && detailInfos.DetailPicture.ExternalPictureNumber != prevExtNumber) {
                    detailInfos.DetailPicture.Image = null;
                    var img = detailInfos.DetailPicture.Image;

                    // ShowInReport stays true only if it was true and the new external file is
                    // found.
                    detailInfos.DetailPicture.ShowInReport &= detailInfos.DetailPicture.HasExternalImage();
                    detailInfos.DetailPicture.Save();
                    detailInfos.DetailPicture.Session.CommitTransaction();

                    // The reel control is looked up by Number.
                    GetPictureEditForPicture(detailInfos.DetailPicture.Number, true).Image = detailInfos.DetailPicture.Image;
                }
            }
        }

        /// <summary>
        /// A click on the element already selected is ignored. flagControls is not null-checked
        /// here; a detail element only exists after LoadDetailPictures has filled it. Flags are
        /// disposed because they are not shown while a detail is displayed.
        /// </summary>
        void Detail_Click(object sender, EventArgs e) {
            if (!object.ReferenceEquals(selectedPictureBox, sender)) {

                StoreInfosBeforeChangingPicture();

                foreach (var fl in flagControls)
                    fl.Dispose();

                DetailPicture pic = (DetailPicture)((PictureEdit)sender).Tag;

                DisplayPictureInMain(pic);

                SelectPictureBox((PictureEdit)sender);

                DisplayBildinfos();

                previousDetail = pic;

                controlReelDetail.ScrollToControl((ControlBase)sender);
            }
        }

        /// <summary>
        /// Entry point for overview selection. It is also called from code with null event args;
        /// sender must be a PictureEdit whose Tag is a Picture. Panel edits are saved before the
        /// selection changes, because StoreInfosBeforeChangingPicture reads SelectedPicture.
        /// </summary>
        void Picture_Click(object sender, EventArgs e) {
            if (!object.ReferenceEquals(selectedPictureBox, sender)) {

                StoreInfosBeforeChangingPicture();

                Picture pic = (Picture)((PictureEdit)sender).Tag;

                if (flagControls != null)
                    foreach (var fl in flagControls)
                        fl.Dispose();

                DisplayPictureInMain(pic);

                // Rebuilds the detail reel and flags for this picture.
                LoadDetailPictures(pic);

                SelectPictureBox((PictureEdit)sender);

                DisplayBildinfos();

                previousPicture = pic;

                controlReel.ScrollToControl((ControlBase)sender);
            }
        }

        void picCloseButton_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// The button is uncovered only in detail mode, so currentDisplayedPicture is a
        /// DetailPicture here. Its parent picture is selected.
        /// </summary>
        void btnBackUebersicht_Click(object sender, EventArgs e) {
            Picture pic = ((DetailPicture)currentDisplayedPicture).Picture;
            Picture_Click(GetPictureEditForPicture(pic), null);
        }

        /// <summary>
        /// Saves pending panel edits of the current selection when the form closes.
        /// </summary>
        void MainForm_FormClosed(object sender, FormClosedEventArgs e) {
            StoreInfosBeforeChangingPicture();
        }

        /// <summary>
        /// Shows or hides the on-screen keyboard.
        /// </summary>
        private void picKeyboard_Click(object sender, EventArgs e) {
            OnScreenKeyboard.Toggle();
        }
    }
}
