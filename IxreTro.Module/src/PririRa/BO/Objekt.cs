/*
 * Holds a described, owned object paired one-to-one with a Protocol. Setting Protocol here also
 * sets that Protocol's Objekt back to this instance and detaches the previously linked Protocol,
 * so both sides stay consistent. The text fields are plain persisted strings.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DevExpress.XtraReports.UI;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB.Helpers;

using FENNELIX.Utils;
using ICSharpCode.SharpZipLib.Zip;
using IxreTro.Module;
using System.Drawing;
using PririRa.Shared;
using System.Xml.Serialization;

namespace PririRa.BO
{
    /// <summary>
    /// Left out of the UI's list of creatable types. With optimistic locking off, no concurrency
    /// field is added, so concurrent saves are not checked against each other.
    /// </summary>
    [CreatableItem(false)]
    [OptimisticLocking(false)]
    public class Objekt : BaseObject
    {
        public Objekt(Session session) : base(session) { }

        Protocol _Protocol;

        public Protocol Protocol
        {
            get
            {
                return _Protocol;
            }
            set
            {
                // Assigning the same Protocol again does nothing; if an assignment mirrored from
                // the Protocol side re-enters this setter, it ends here.
                if (_Protocol == value) return;

                Protocol oldProtocol = _Protocol;
                _Protocol = value;

                // While XPO loads the object from the database, only the field is set, so loading
                // never rewrites back references or raises change notifications.
                if (IsLoading) return;
                // Remove reference to itself on the aggregator (Protocol) by setting the latter's Objekt member to null 
                if (oldProtocol != null && oldProtocol.Objekt == this) oldProtocol.Objekt = null;

                // Set the new value on the aggregator (Protocol) by setting its Objekt member to this object 
                if (_Protocol != null) _Protocol.Objekt = this;

                OnChanged("Protocol", oldProtocol, _Protocol);
            }
        }

        string _Bezeichnung;
        /// <summary>
        /// Column length of 2000 characters instead of XPO's default string size.
        /// </summary>
        [Size(2000)]
        public string Bezeichnung
        {
            get
            {
                return _Bezeichnung;
            }
            set
            {
                SetPropertyValue("Bezeichnung", ref _Bezeichnung, value);
            }
        }

        string _Kurzbezeichnung;
        public string Kurzbezeichnung
        {
            get
            {
                return _Kurzbezeichnung;
            }
            set
            {
                SetPropertyValue("Kurzbezeichnung", ref _Kurzbezeichnung, value);
            }
        }

        string _Eigentuemer;
        [Size(2000)]
        public string Eigentuemer
        {
            get
            {
                return _Eigentuemer;
            }
            set
            {
                SetPropertyValue("Eigentuemer", ref _Eigentuemer, value);
            }
        }
    }
}
