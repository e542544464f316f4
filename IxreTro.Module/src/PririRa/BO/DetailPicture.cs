/*
 * Persists a detail picture linked to a parent Picture through the Picture-DetailPictures
 * association, with a flag position (FlagX, FlagY), remarks, a Rissklasse and a report-visibility
 * switch. Index orders it among its siblings, and BOHelpers.PrepareForReport rewrites it to 1..n.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;


namespace PririRa.BO
{
    /// <summary>
    /// With optimistic locking off for this class, saves skip the lock-version check.
    /// </summary>
    [OptimisticLockingAttribute(false)]
    public class DetailPicture : PictureBase
    {
        public DetailPicture(Session session) : base(session) { }

        Picture _Picture;
        [Association("Picture-DetailPictures")]
        public Picture Picture
        {
            get { return _Picture; }
            set { SetPropertyValue("Picture", ref _Picture, value); }
        }

        double _FlagX;

        public double FlagX
        {
            get { return _FlagX; }
            set { SetPropertyValue("FlagX", ref _FlagX, value); }
        }

        double _FlagY;
        public double FlagY
        {
            get { return _FlagY; }
            set { SetPropertyValue("FlagY", ref _FlagY, value); }
        }


        string _Bemerkungen;
        /// <summary>
        /// Unlimited size lets Bemerkungen hold long text instead of XPO's default-length string
        /// column.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Bemerkungen
        {
            get { return _Bemerkungen; }
            set { SetPropertyValue("Bemerkungen", ref _Bemerkungen, value); }
        }

        Shared.Rissklasse _Rissklasse;

        public Shared.Rissklasse Rissklasse
        {
            get { return _Rissklasse; }
            set { SetPropertyValue("Rissklasse", ref _Rissklasse, value); }
        }


        bool _ShowInReport;
        public bool ShowInReport
        {
            get { return _ShowInReport; }
            set { SetPropertyValue("ShowInReport", ref _ShowInReport, value); }
        }

        int _Index;

        /// <summary>
        /// Hidden from list and detail views and excluded from optimistic-lock checks; its value is
        /// set by PrepareForReport.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [OptimisticLockingIgnored]
        public int Index
        {
            get { return _Index; }
            set { SetPropertyValue("Index", ref _Index, value); }
        }
    }
}
