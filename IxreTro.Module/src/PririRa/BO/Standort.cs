/*
 * Persists an office location with a place name and a multi-line address, and holds the Standort
 * side of its association with protocols.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace PririRa.BO
{
    [DefaultClassOptions]
    [OptimisticLockingAttribute(false)]
    public class Standort : BaseObject
    {
        public Standort(Session session) : base(session) { }

        [Association("Standort-Protocols")]
        public XPCollection<Protocol> Protocols
        {
            get { return GetCollection<Protocol>("Protocols"); }
        }

        string _Ort;
        public string Ort
        {
            get { return _Ort; }
            set { SetPropertyValue("Ort", ref _Ort, value); }
        }

        string _Adresse;
        /// <summary>
        /// Up to 2000 characters; BOHelpers.ErstellerString splits it on newlines and drops the
        /// last line.
        /// </summary>
        [Size(2000)]
        public string Adresse
        {
            get { return _Adresse; }
            set { SetPropertyValue("Adresse", ref _Adresse, value); }
        }

        /// <summary>
        /// Returns null when Ort is unset.
        /// </summary>
        public override string ToString()
        {
            return Ort;
        }
    }
}
