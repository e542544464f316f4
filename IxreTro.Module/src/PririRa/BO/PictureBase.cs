/*
 * Base persistent record for a picture whose image bytes are kept outside the database. Internal
 * images sit in a JPEG file named after the object's Oid in the shared images folder; external
 * ones are loaded by ExternalPictureNumber from a configured directory. The non-persistent Image
 * property loads lazily from those sources, and its setter marks the image as changed. OnSaving
 * writes changed or missing files, OnDeleted removes the file, and cloning copies the source image
 * so the clone gets its own file. Five slots each of int, string, memo, date and bool fields are
 * hidden from detail and list views.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;

using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using IxreTro.Module;
using IxreTro.Module.Settings;
using FENNELIX.Settings;
using FENNELIX.Utils.Misc;

namespace PririRa.BO
{
    /// <summary>
    /// With deferred deletion off, deleting removes the row instead of only marking it as deleted.
    /// </summary>
    [DeferredDeletion(false)]
    public class PictureBase : BaseObject, ICloneSupport
    {
        /// <summary>
        /// Without a session, XPO falls back to its default session; the external branch of Image
        /// reads settings through Session.DataLayer, so a session is needed there.
        /// </summary>
        public PictureBase()
            : base()
        {

        }
        public PictureBase(Session session) : base(session) { }

        int _Number;
        public int Number
        {
            get
            {
                return _Number;
            }
            set
            {
                SetPropertyValue("Number", ref _Number, value);
            }


        }

        string _Title;
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                SetPropertyValue("Title", ref _Title, value);
            }
        }

        /// <summary>
        /// A non-nullable DateTime: a picture with no date set holds DateTime.MinValue, not null.
        /// </summary>
        DateTime _Aufnahmedatum;
        public DateTime Aufnahmedatum
        {
            get
            {
                return _Aufnahmedatum;
            }
            set
            {
                SetPropertyValue("Aufnahmedatum", ref _Aufnahmedatum, value);
            }
        }



        /// <summary>
        /// Chooses the image source. True means the image comes from the external directory by
        /// ExternalPictureNumber, and no Oid-named file is written or deleted. False means the
        /// Oid-named file in the images folder is used.
        /// </summary>
        bool _External;
        public bool External
        {
            get
            {
                return _External;
            }
            set
            {
                SetPropertyValue("External", ref _External, value);
            }
        }

        /// <summary>
        /// Identifier passed to the external loader together with the configured folder; only read
        /// when External is true.
        /// </summary>
        string _ExternalPictureNumber;
        public string ExternalPictureNumber
        {
            get
            {
                return _ExternalPictureNumber;
            }
            set
            {
                SetPropertyValue("ExternalPictureNumber", ref _ExternalPictureNumber, value);
            }
        }

        /// <summary>
        /// Cached image plus a flag telling OnSaving that the file must be rewritten. Neither is
        /// persisted, and OnSaving resets the flag after handling an internal, non-deleted picture
        /// with an image.
        /// </summary>
        Image _Image;
        bool _ImageChanged;
        /// <summary>
        /// Not a database column: the image lives only in memory and on disk, and the getter
        /// rebuilds it from there.
        /// </summary>
        [NonPersistent()]
        public Image Image
        {
            get
            {
                // External pictures bypass the cache and reload on every read; internal ones load
                // only while nothing is cached.
                if (_Image == null || External == true)
                {
                    if (External == true)
                    {
                        // Bild wird Extern verwaltet! 
                        Image previousImage = _Image;
                        // The folder comes from application settings read through this session's
                        // data layer, falling back to SharedUtil.DefaultExtPicFolder when none is
                        // set.
                        string extPicFolder = AppSettingsManager.GetInstance(this.Session.DataLayer).GetValue<string>(SettingsHandler.ExternalPictureDirectory, SharedUtil.DefaultExtPicFolder);
                        _Image = ImageIO.LoadExtPicture(ExternalPictureNumber, extPicFolder);
                        // When the external image cannot be loaded, a placeholder resource image
                        // is returned instead and a DetailPicture is kept out of reports.
                        if (_Image == null)
                        {
                            _Image = SharedUtil.GetResourceImageByName("IxreTro.Module.Win.Resources.extpic.jpg");

                            if (this is DetailPicture)
                                ((DetailPicture)this).ShowInReport = false;
                        }
                        else
                        {
                            // Report visibility is switched back on only if an image was already
                            // cached before this read. The very first successful load therefore
                            // leaves ShowInReport as it was.
                            if (this is DetailPicture)
                                if (previousImage != null)
                                    ((DetailPicture)this).ShowInReport = true;
                        }
                    }
                    else
                    {
                        // Internal images live at ImagesFolder/<Oid>.jpg, the same path OnSaving
                        // writes and OnDeleted removes.
                        string filename = Path.Combine(SharedUtil.ImagesFolder, string.Format("{0}.jpg", Oid.ToString()));

                        // A missing file leaves _Image null, so the getter returns null and tries
                        // again on the next read.
                        if (File.Exists(filename))
                            _Image = ImageIO.ImageFromFileNonLocking(filename);
                    }
                }
                return _Image;
            }
            set
            {
                // SetPropertyValue returns true only when the value actually changed, so assigning
                // the same image does not force a rewrite of the file.
                if (SetPropertyValue("Image", ref _Image, value))
                    _ImageChanged = true;
            }
        }

        bool _ExistsExternalImage;
        /// <summary>
        /// A stored flag only; nothing in this class sets or reads it.
        /// </summary>
        public bool ExistsExternalImage
        {
            get
            {
                return _ExistsExternalImage;
            }
            set
            {
                SetPropertyValue("ExistsExternalImage", ref _ExistsExternalImage, value);
            }
        }





        #region Custom-Felder

        #region Ints

        /// <summary>
        /// Generic spare slots, five each of int, string, memo, date and bool. They are stored as
        /// columns but hidden from detail and list views, so the default UI does not show them.
        /// </summary>
        int _CustomInt1;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public int CustomInt1
        {
            get
            {
                return _CustomInt1;
            }
            set
            {
                SetPropertyValue("CustomInt1", ref _CustomInt1, value);
            }
        }

        int _CustomInt2;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public int CustomInt2
        {
            get
            {
                return _CustomInt2;
            }
            set
            {
                SetPropertyValue("CustomInt2", ref _CustomInt2, value);
            }
        }

        int _CustomInt3;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public int CustomInt3
        {
            get
            {
                return _CustomInt3;
            }
            set
            {
                SetPropertyValue("CustomInt3", ref _CustomInt3, value);
            }
        }

        int _CustomInt4;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public int CustomInt4
        {
            get
            {
                return _CustomInt4;
            }
            set
            {
                SetPropertyValue("CustomInt4", ref _CustomInt4, value);
            }
        }

        int _CustomInt5;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public int CustomInt5
        {
            get
            {
                return _CustomInt5;
            }
            set
            {
                SetPropertyValue("CustomInt5", ref _CustomInt5, value);
            }
        }
        #endregion

        #region Strings

        // Strings

        string _CustomString1;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomString1
        {
            get
            {
                return _CustomString1;
            }
            set
            {
                SetPropertyValue("CustomString1", ref _CustomString1, value);
            }
        }

        string _CustomString2;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomString2
        {
            get
            {
                return _CustomString2;
            }
            set
            {
                SetPropertyValue("CustomString2", ref _CustomString2, value);
            }
        }

        string _CustomString3;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomString3
        {
            get
            {
                return _CustomString3;
            }
            set
            {
                SetPropertyValue("CustomString3", ref _CustomString3, value);
            }
        }

        string _CustomString4;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomString4
        {
            get
            {
                return _CustomString4;
            }
            set
            {
                SetPropertyValue("CustomString4", ref _CustomString4, value);
            }
        }

        string _CustomString5;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomString5
        {
            get
            {
                return _CustomString5;
            }
            set
            {
                SetPropertyValue("CustomString5", ref _CustomString5, value);
            }
        }
        #endregion

        #region Memos

        // memos

        [Size(-1), Delayed()]
        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomMemo1
        {
            get
            {
                // Delayed properties have no backing field: XPO loads the unlimited-size value
                // from the database on first read instead of with the object, and
                // SetDelayedPropertyValue holds the pending value until save.
                return GetDelayedPropertyValue<string>("CustomMemo1");
            }
            set
            {
                SetDelayedPropertyValue<string>("CustomMemo1", value);
            }
        }

        [Size(-1), Delayed()]
        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomMemo2
        {
            get
            {
                return GetDelayedPropertyValue<string>("CustomMemo2");
            }
            set
            {
                SetDelayedPropertyValue<string>("CustomMemo2", value);
            }
        }

        [Size(-1), Delayed()]
        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomMemo3
        {
            get
            {
                return GetDelayedPropertyValue<string>("CustomMemo3");
            }
            set
            {
                SetDelayedPropertyValue<string>("CustomMemo3", value);
            }
        }

        [Size(-1), Delayed()]
        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomMemo4
        {
            get
            {
                return GetDelayedPropertyValue<string>("CustomMemo4");
            }
            set
            {
                SetDelayedPropertyValue<string>("CustomMemo4", value);
            }
        }

        [Size(-1), Delayed()]
        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public string CustomMemo5
        {
            get
            {
                return GetDelayedPropertyValue<string>("CustomMemo5");
            }
            set
            {
                SetDelayedPropertyValue<string>("CustomMemo5", value);
            }
        }

        #endregion

        #region Datetimes

        /// <summary>
        /// As with Aufnahmedatum, an unset custom date holds DateTime.MinValue.
        /// </summary>
        DateTime _CustomDate1;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public DateTime CustomDate1
        {
            get
            {
                return _CustomDate1;
            }
            set
            {
                SetPropertyValue("CustomDate1", ref _CustomDate1, value);
            }
        }

        DateTime _CustomDate2;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public DateTime CustomDate2
        {
            get
            {
                return _CustomDate2;
            }
            set
            {
                SetPropertyValue("CustomDate2", ref _CustomDate2, value);
            }
        }

        DateTime _CustomDate3;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public DateTime CustomDate3
        {
            get
            {
                return _CustomDate3;
            }
            set
            {
                SetPropertyValue("CustomDate3", ref _CustomDate3, value);
            }
        }

        DateTime _CustomDate4;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public DateTime CustomDate4
        {
            get
            {
                return _CustomDate4;
            }
            set
            {
                SetPropertyValue("CustomDate4", ref _CustomDate4, value);
            }
        }

        DateTime _CustomDate5;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public DateTime CustomDate5
        {
            get
            {
                return _CustomDate5;
            }
            set
            {
                SetPropertyValue("CustomDate5", ref _CustomDate5, value);
            }
        }

        #endregion

        #region Bools
        // bools

        bool _CustomBool1;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public bool CustomBool1
        {
            get
            {
                return _CustomBool1;
            }
            set
            {
                SetPropertyValue("CustomBool1", ref _CustomBool1, value);
            }
        }

        bool _CustomBool2;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public bool CustomBool2
        {
            get
            {
                return _CustomBool2;
            }
            set
            {
                SetPropertyValue("CustomBool2", ref _CustomBool2, value);
            }
        }

        bool _CustomBool3;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public bool CustomBool3
        {
            get
            {
                return _CustomBool3;
            }
            set
            {
                SetPropertyValue("CustomBool3", ref _CustomBool3, value);
            }
        }

        bool _CustomBool4;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public bool CustomBool4
        {
            get
            {
                return _CustomBool4;
            }
            set
            {
                SetPropertyValue("CustomBool4", ref _CustomBool4, value);
            }
        }

        bool _CustomBool5;

        [VisibleInDetailView(false),
        VisibleInListView(false)]
        public bool CustomBool5
        {
            get
            {
                return _CustomBool5;
            }
            set
            {
                SetPropertyValue("CustomBool5", ref _CustomBool5, value);
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Automatisches Speichern der (ggf. neuen) Bilder auf den Server           
        /// </summary>
        protected override void OnSaving()
        {
            // Base saving logic runs first. Then the image file is written for internal pictures
            // that still exist and hold a loaded or assigned image.
            base.OnSaving();

            // Reading the field rather than the Image property means a picture whose image was
            // never loaded writes nothing and triggers no load from disk.
            if (External == false && !IsDeleted && _Image != null)
            {
                string filename = Path.Combine(SharedUtil.ImagesFolder, string.Format("{0}.jpg", Oid.ToString()));

                // The file is written when the image changed or when the file is missing, as for a
                // new object whose Oid-named file does not exist yet. _Image must be a Bitmap, or
                // the cast throws.
                if (_ImageChanged || !File.Exists(filename))
                    ImageIO.SaveBitmap((Bitmap)_Image, filename);
                // The flag is cleared even when nothing was written, so the next save writes only
                // after another change.
                _ImageChanged = false;
            }

        }

        /// <summary>
        /// A clone carries its source's image, written to its own file when it is saved.
        /// </summary>
        void ICloneSupport.EndUseAsCloneDestination(object sourceObject)
        {
            // Reading the source's Image loads it from the source's file. Assigning it marks this
            // clone as changed, so the clone's own OnSaving writes <clone Oid>.jpg; both objects
            // then hold the same Image instance. External clones copy no image here.
            if (!External)
                Image = ((PictureBase)sourceObject).Image;
        }
        /// <summary>
        /// The remaining clone hooks need no action.
        /// </summary>
        void ICloneSupport.BeginUseAsCloneDestination() { }
        void ICloneSupport.BeginUseAsCloneSource() { }
        void ICloneSupport.EndUseAsCloneSource(object clonedObject) { }

        protected override void OnDeleted()
        {
            // For internal pictures, the Oid-named file is removed after the object is deleted;
            // external pictures leave their directory untouched.
            base.OnDeleted();

            if (!External)
            {
                string filename = Path.Combine(SharedUtil.ImagesFolder, string.Format("{0}.jpg", Oid.ToString()));

                // Any exception from the file delete is swallowed, so a failure to remove the file
                // never interrupts the object's deletion.
                try
                {
                    File.Delete(filename);
                }
                catch (Exception) { } // Darf einfach nicht vorkommen   !
            }
        }





    }
}
