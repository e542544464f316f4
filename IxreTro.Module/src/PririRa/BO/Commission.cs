/*
 * Persists a commission as an XPO business object with five plain fields and two one-to-many
 * associations. The first association is to protocols and the second to text block links. Each
 * field is written through SetPropertyValue so the session records the change. The text block
 * links are aggregated, so XPO treats them as parts of the commission that are deleted with it,
 * while protocols keep their own life. The class implements IOrderedListOwner with empty update
 * hooks, and a commission shows its Bezeichnung as display text.
 */
using System;
using System.Collections;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using FENNELIX.Utils.OrderedList;

namespace PririRa.BO
{
    /// <summary>
    /// The commission (Auftrag) with its protocols and its ordered text fragments (<see cref="TextbausteinLink"/>)
    /// </summary>
    [DefaultClassOptions]
    [DefaultListViewOptions(MasterDetailMode.ListViewAndDetailView)]
    [OptimisticLocking(false)]
    public class Commission : BaseObject, IOrderedListOwner
    {
        public Commission(Session session) : base(session) { }

        private string _Auftragsnummer;
        public string Auftragsnummer
        {
            get { return _Auftragsnummer; }
            // SetPropertyValue stores the value and raises change notification only when it
            // differs from the old one, which lets XPO mark the object modified; every property
            // below follows the same pattern.
            set { SetPropertyValue(nameof(Auftragsnummer), ref _Auftragsnummer, value); }
        }

        private string _Bezeichnung;
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetPropertyValue(nameof(Bezeichnung), ref _Bezeichnung, value); }
        }

        private DateTime _Auftragserteilung;
        public DateTime Auftragserteilung
        {
            get { return _Auftragserteilung; }
            set { SetPropertyValue(nameof(Auftragserteilung), ref _Auftragserteilung, value); }
        }

        private string _Auftraggeber;
        public string Auftraggeber
        {
            get { return _Auftraggeber; }
            set { SetPropertyValue(nameof(Auftraggeber), ref _Auftraggeber, value); }
        }

        private string _Kontaktperson;
        public string Kontaktperson
        {
            get { return _Kontaktperson; }
            set { SetPropertyValue(nameof(Kontaktperson), ref _Kontaktperson, value); }
        }

        /// <summary>
        /// The association name must match the one declared on the Protocol side for XPO to join
        /// both ends; GetCollection returns the collection kept by the object for this name.
        /// </summary>
        [Association("Commission-Protocols")]
        public XPCollection<Protocol> Protocols
        {
            get { return GetCollection<Protocol>(nameof(Protocols)); }
        }

        [Association("Commission-TextbausteinLinks"), Aggregated]
        public XPCollection<TextbausteinLink> TextbausteinLinks
        {
            get { return GetCollection<TextbausteinLink>(nameof(TextbausteinLinks)); }
        }

        /// <summary>
        /// Serves as display text in lists and lookups, and returns null while Bezeichnung is
        /// unset.
        /// </summary>
        public override string ToString()
        {
            return this.Bezeichnung;
        }

        public void BeginUpdate(IEnumerable coll) { }

        public void EndUpdate(IEnumerable coll) { }
    }
}
