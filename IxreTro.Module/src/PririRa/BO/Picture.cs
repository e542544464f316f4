/*
 * Stores one picture of a Protocol together with location and description texts; the image
 * handling, numbering and custom slots come from PictureBase. Each Picture belongs to at most one
 * Protocol through a two-sided association. It owns its DetailPictures, which are saved and
 * deleted along with it.
 */
using System.Drawing;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using IxreTro.Module;
using PririRa.Shared;
using ICSharpCode.SharpZipLib.Zip;
using FENNELIX.Utils;
namespace PririRa.BO
{
    [OptimisticLocking(false)]
    public class Picture : PictureBase
    {
        /// <summary>
        /// Without a session, XPO falls back to its default session, so this constructor only suits
        /// code that relies on that default.
        /// </summary>
        public Picture() : base() { }
        public Picture(Session session) : base(session) { }

        Protocol _Protocol;
        /// <summary>
        /// Many-to-one side of the association; the collection on Protocol must use the same
        /// association name for XPO to pair the two ends.
        /// </summary>
        [Association("Protocol-Pictures")]
        public Protocol Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                SetPropertyValue("Protocol", ref _Protocol, value);
            }
        }

        /// <summary>
        /// Aggregated makes these detail pictures part of this picture, so they are deleted with
        /// it. Changes to the collection do not take part in optimistic locking.
        /// </summary>
        [Association("Picture-DetailPictures"), Aggregated, OptimisticLockingIgnored]
        public XPCollection<DetailPicture> DetailPictures
        {
            // XPO creates the collection on first access and fills it through the association.
            get { return GetCollection<DetailPicture>("DetailPictures"); }
        }

        string _Kilometrierung;
        public string Kilometrierung
        {
            get
            {
                return _Kilometrierung;
            }
            set
            {
                SetPropertyValue("Kilometrierung", ref _Kilometrierung, value);
            }
        }

        string _Stockwerk;
        public string Stockwerk
        {
            get
            {
                return _Stockwerk;
            }
            set
            {
                SetPropertyValue("Stockwerk", ref _Stockwerk, value);
            }
        }

        string _Bezeichnung;
        public string Bezeichnung
        {
            get
            {
                return _Bezeichnung;
            }
            set
            {
                SetPropertyValue<string>("Bezeichnung", ref _Bezeichnung, value);
            }
        }

        string _Bemerkungen;
        /// <summary>
        /// Size(-1) maps to an unlimited text column, unlike the other strings here, which keep the
        /// default length.
        /// </summary>
        [Size(-1)]
        public string Bemerkungen
        {
            get
            {
                return _Bemerkungen;
            }
            set
            {
                SetPropertyValue("Bemerkungen", ref _Bemerkungen, value);
            }
        }

        Ausrichtung _Ausrichtung;
        public Ausrichtung Ausrichtung
        {
            get
            {
                return _Ausrichtung;
            }
            set
            {
                SetPropertyValue("Ausrichtung", ref _Ausrichtung, value);
            }
        }

        string _BezeichnungZusatz;
        public string BezeichnungZusatz
        {
            get
            {
                return _BezeichnungZusatz;
            }
            set
            {
                SetPropertyValue("BezeichnungZusatz", ref _BezeichnungZusatz, value);
            }
        }

        /// <summary>
        /// A plain text value, not a reference to an Objekt record.
        /// </summary>
        string _Objekt;
        public string Objekt
        {
            get
            {
                return _Objekt;
            }
            set
            {
                SetPropertyValue("Objekt", ref _Objekt, value);
            }
        }

        // Struktur
        string _Strassenabschnitt;
        public string Strassenabschnitt { get { return _Strassenabschnitt; } set { SetPropertyValue("Strassenabschnitt", ref _Strassenabschnitt, value); } }

        // Detektives
        string _FreitextRissklasse;
        public string FreitextRissklasse { get { return _FreitextRissklasse; } set { SetPropertyValue("FreitextRissklasse", ref _FreitextRissklasse, value); } }

        /// <summary>
        /// Fixed 800 by 600 pixel dimensions, static and so shared by all Picture instances.
        /// </summary>
        private static int BMPWIDTH = 800;
        private static int BMPHEIGHT = 600;
    }
}
