/*
 * Defines a persisted XPO record that XAF lists in its default navigation and views. A new record
 * gets its print flags, title and labels in AfterConstruction, along with a newly created Objekt
 * in the same session, and Save() is called at the end. The Objekt property keeps a one-to-one
 * link by hand: its setter writes the back reference on the Objekt side. Commission, Buerostandort
 * and the two picture collections are tied through named XPO associations, whose other ends are
 * declared on those classes. The other members are persisted fields written through
 * SetPropertyValue, so each change raises change notification and marks the object modified;
 * hidden spare fields and delayed memo columns sit at the end.
 */
using System;
using System.Drawing;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp.ConditionalAppearance;

namespace PririRa.BO
{
    /// <summary>
    /// OptimisticLocking(false) turns off XPO's version check for this class, so two sessions
    /// saving the same record are not rejected as a conflict. The OptimisticLockingIgnored markers
    /// further down only matter if locking is turned back on.
    /// </summary>
    [DefaultClassOptions]
    [OptimisticLocking(false)]
    public class Protocol : BaseObject, IIndexedBaseObject
    {

        public Protocol() { }

        /// <summary>
        /// XPO and XAF create and load instances through this overload, which binds the object to
        /// the given session so its changes are tracked and it can reference other objects of that
        /// session.
        /// </summary>
        public Protocol(Session session) : base(session) { }

        /// <summary>
        /// XPO calls this only for newly created objects, never for rows loaded from the database,
        /// so these defaults cannot overwrite stored values. Flags not set here, such as
        /// PrintFotodok and IsAnwesendKeine, start as false, and the dates start as
        /// DateTime.MinValue.
        /// </summary>
        public override void AfterConstruction()
        {
            // The base call runs first so BaseObject can set up its own state, including its key,
            // before the defaults and the Save() call below.
            base.AfterConstruction();
            IsSelectedForPrinting = true;
            // Starting as true keeps the AufnahmedatumVon and AufnahmedatumBis editors enabled on
            // a new record; see the appearance rules on those properties.
            IsAufnahmezeitEnabled = true;
            // This is only an initial value; users can edit it like any other string field.
            Titel = "B E W E I S S I C H E R U N G";
            BezeichnungAuftraggeber = "Auftraggeber";
            BezeichnungEigentuemer = "Eigentümer";
            PrintEigentuemer = true;
            PrintLegende = true;
            // Assigning through the property rather than the field runs the setter, so the new
            // Objekt also gets its Protocol back reference. It must be created in this.Session,
            // because XPO objects from different sessions cannot reference each other.
            this.Objekt = new Objekt(this.Session);
            // to avoid LookupForObjectWithoutSave
            this.Save();
        }

        private Commission _Commission;
        /// <summary>
        /// The named association pairs this reference with a collection on Commission that carries
        /// the same name. Setting it through SetPropertyValue lets XPO move this protocol from the
        /// old Commission's collection to the new one.
        /// </summary>
        [Association("Commission-Protocols")]
        public Commission Commission
        {
            get { return _Commission; }
            set { SetPropertyValue(nameof(Commission), ref _Commission, value); }
        }

        /// <summary>
        /// Aggregated makes the pictures part of this record: deleting the protocol deletes them as
        /// well, and XAF edits them inside the protocol's view.
        /// </summary>
        [Association("Protocol-Pictures"), Aggregated]
        public XPCollection<Picture> Pictures
        {
            // GetCollection creates and caches the association collection on first access. The
            // string passed in must match the property name.
            get { return GetCollection<Picture>(nameof(Pictures)); }
        }

        [Association("Protocol-AdditionalPictures"), Aggregated]
        public XPCollection<AdditionalPicture> AdditionalPictures
        {
            get { return GetCollection<AdditionalPicture>(nameof(AdditionalPictures)); }
        }

        private Objekt _Objekt;
        /// <summary>
        /// Aggregated means the Objekt is deleted together with this protocol. There is no
        /// Association attribute, so the two-way link is kept only by the setter below.
        /// </summary>
        [Aggregated, OptimisticLockingIgnored]
        public Objekt Objekt
        {
            get { return _Objekt; }
            set
            {
                // Returning on the same reference avoids a spurious change. It also ends the
                // exchange if Objekt.Protocol writes back to this property.
                if (_Objekt == value) return;
                Objekt oldObjekt = _Objekt;
                _Objekt = value;
                // While XPO loads from the database it fills properties through their setters.
                // Returning here stops loading from changing the other object's Protocol or
                // raising a change event, which would otherwise mark both objects modified.
                if (IsLoading) return;

                // The old Objekt is cleared only if it still points here. Example: P1 holds A, and
                // A.Protocol has already been set to P2. Setting P1.Objekt = B then leaves A
                // linked to P2 and sets only B.Protocol = P1.
                if (oldObjekt != null && oldObjekt.Protocol == this) oldObjekt.Protocol = null;
                if (_Objekt != null) _Objekt.Protocol = this;
                // SetPropertyValue is not used here, so the change is reported by hand. Passing
                // both values lets XPO mark the object modified and lets bound editors refresh.
                OnChanged(nameof(Objekt), oldObjekt, _Objekt);
            }
        }

        private string _Bezeichnung;
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetPropertyValue(nameof(Bezeichnung), ref _Bezeichnung, value); }
        }

        /// <summary>
        /// Returns null when Bezeichnung has not been set.
        /// </summary>
        public override string ToString()
        {
            return this.Bezeichnung;
        }

        private int _Index;
        /// <summary>
        /// Not set in AfterConstruction, so new records start at 0; nothing in this class assigns
        /// it.
        /// </summary>
        public int Index
        {
            get { return _Index; }
            set { SetPropertyValue(nameof(Index), ref _Index, value); }
        }

        /// <summary>
        /// XAF validation checks this rule when a view commits and blocks the save with the given
        /// message while no Standort is chosen. The Save() call in AfterConstruction does not run
        /// XAF rules, so a new record can be stored before the user fills this in.
        /// </summary>
        [Association("Standort-Protocols"), OptimisticLockingIgnored]
        [RuleRequiredField("Buerostandort", DefaultContexts.Save, "Bitte wählen Sie einen Standort")]
        public Standort Buerostandort
        {
            get { return _Buerostandort; }
            set { SetPropertyValue(nameof(Buerostandort), ref _Buerostandort, value); }
        }

        /// <summary>
        /// The backing field is declared after its property; declaration order has no effect.
        /// </summary>
        private Standort _Buerostandort;

        private string _AndereAnwesende;
        public string AndereAnwesende
        {
            get { return _AndereAnwesende; }
            set { SetPropertyValue(nameof(AndereAnwesende), ref _AndereAnwesende, value); }
        }

        private string _AndererUntersuchungsgegenstand;
        public string AndererUntersuchungsgegenstand
        {
            get { return _AndererUntersuchungsgegenstand; }
            set { SetPropertyValue(nameof(AndererUntersuchungsgegenstand), ref _AndererUntersuchungsgegenstand, value); }
        }

        private string _AndererUntersuchungsgegenstand2;
        public string AndererUntersuchungsgegenstand2
        {
            get { return _AndererUntersuchungsgegenstand2; }
            set { SetPropertyValue(nameof(AndererUntersuchungsgegenstand2), ref _AndererUntersuchungsgegenstand2, value); }
        }

        private string _AnderesObjekt;
        public string AnderesObjekt
        {
            get { return _AnderesObjekt; }
            set { SetPropertyValue(nameof(AnderesObjekt), ref _AnderesObjekt, value); }
        }

        private string _AnderesObjekt2;
        public string AnderesObjekt2
        {
            get { return _AnderesObjekt2; }
            set { SetPropertyValue(nameof(AnderesObjekt2), ref _AnderesObjekt2, value); }
        }

        private bool _IsAnwesendAusfAmt;
        /// <summary>
        /// The four attendance flags are independent booleans; no code here clears the others when
        /// IsAnwesendKeine is set, so any combination can be stored.
        /// </summary>
        public bool IsAnwesendAusfAmt
        {
            get { return _IsAnwesendAusfAmt; }
            set { SetPropertyValue(nameof(IsAnwesendAusfAmt), ref _IsAnwesendAusfAmt, value); }
        }

        private bool _IsAnwesendEigentuemerin;
        public bool IsAnwesendEigentuemerin
        {
            get { return _IsAnwesendEigentuemerin; }
            set { SetPropertyValue(nameof(IsAnwesendEigentuemerin), ref _IsAnwesendEigentuemerin, value); }
        }

        private bool _IsAnwesendVertreterEigentuemer;
        public bool IsAnwesendVertreterEigentuemer
        {
            get { return _IsAnwesendVertreterEigentuemer; }
            set { SetPropertyValue(nameof(IsAnwesendVertreterEigentuemer), ref _IsAnwesendVertreterEigentuemer, value); }
        }

        private bool _IsAnwesendKeine;
        public bool IsAnwesendKeine
        {
            get { return _IsAnwesendKeine; }
            set { SetPropertyValue(nameof(IsAnwesendKeine), ref _IsAnwesendKeine, value); }
        }

        private DateTime _Aufnahmedatum;
        /// <summary>
        /// Not set in AfterConstruction, so a new record carries DateTime.MinValue until the user
        /// picks a date; the rule is checked when XAF validates on save.
        /// </summary>
        [RuleRequiredField("Aufnahmedatum", DefaultContexts.Save, "Bitte wählen Sie ein Aufnahmedatum")]
        public DateTime Aufnahmedatum
        {
            get { return _Aufnahmedatum; }
            set { SetPropertyValue(nameof(Aufnahmedatum), ref _Aufnahmedatum, value); }
        }


        private DateTime? _AufnahmedatumVon;
        /// <summary>
        /// The appearance rule only disables the editor while IsAufnahmezeitEnabled is false; the
        /// stored value is kept and still saved. The criterion names the flag by string, so
        /// renaming that property means updating this criterion and the one on AufnahmedatumBis.
        /// </summary>
        [Appearance("AufnahmedatumVonEnabled", Enabled = false, Criteria = "!IsAufnahmezeitEnabled")]
        public DateTime? AufnahmedatumVon
        {
            get { return _AufnahmedatumVon; }
            set { SetPropertyValue(nameof(AufnahmedatumVon), ref _AufnahmedatumVon, value); }
        }

        private DateTime? _AufnahmedatumBis;
        [Appearance("AufnahmedatumBisEnabled", Enabled = false, Criteria = "!IsAufnahmezeitEnabled")]
        public DateTime? AufnahmedatumBis
        {
            get { return _AufnahmedatumBis; }
            set { SetPropertyValue(nameof(AufnahmedatumBis), ref _AufnahmedatumBis, value); }
        }

        private bool _IsAufnahmezeitEnabled;
        /// <summary>
        /// ImmediatePostData makes the editor post its value as soon as it changes, so the
        /// appearance rules on AufnahmedatumVon and AufnahmedatumBis take effect at once instead of
        /// when focus leaves the checkbox.
        /// </summary>
        [ImmediatePostData]
        public bool IsAufnahmezeitEnabled
        {
            get { return _IsAufnahmezeitEnabled; }
            set { SetPropertyValue(nameof(IsAufnahmezeitEnabled), ref _IsAufnahmezeitEnabled, value); }
        }

        private DateTime _DatumAugenschein;
        /// <summary>
        /// Non-nullable and carrying no required rule, so an unset value is stored as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DatumAugenschein
        {
            get { return _DatumAugenschein; }
            set { SetPropertyValue(nameof(DatumAugenschein), ref _DatumAugenschein, value); }
        }

        private string _Experte;
        public string Experte
        {
            get { return _Experte; }
            set { SetPropertyValue(nameof(Experte), ref _Experte, value); }
        }

        private bool _IsOrientierungSchriftlich;
        /// <summary>
        /// The three Orientierung flags are separate booleans; none of them is derived from or
        /// cleared by another.
        /// </summary>
        public bool IsOrientierungSchriftlich
        {
            get { return _IsOrientierungSchriftlich; }
            set { SetPropertyValue(nameof(IsOrientierungSchriftlich), ref _IsOrientierungSchriftlich, value); }
        }

        private bool _IsOrientierungMuendlich;
        public bool IsOrientierungMuendlich
        {
            get { return _IsOrientierungMuendlich; }
            set { SetPropertyValue(nameof(IsOrientierungMuendlich), ref _IsOrientierungMuendlich, value); }
        }

        private bool _IsOrientierungAuftraggeber;
        public bool IsOrientierungAuftraggeber
        {
            get { return _IsOrientierungAuftraggeber; }
            set { SetPropertyValue(nameof(IsOrientierungAuftraggeber), ref _IsOrientierungAuftraggeber, value); }
        }

        private bool _IsUntersuchungsgegenstandErschuetterungen;
        /// <summary>
        /// These eight Untersuchungsgegenstand flags are independent booleans; none of them sets or
        /// clears another.
        /// </summary>
        public bool IsUntersuchungsgegenstandErschuetterungen
        {
            get { return _IsUntersuchungsgegenstandErschuetterungen; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstandErschuetterungen), ref _IsUntersuchungsgegenstandErschuetterungen, value); }
        }

        private bool _IsUntersuchungsgegenstandFahrspuren;
        public bool IsUntersuchungsgegenstandFahrspuren
        {
            get { return _IsUntersuchungsgegenstandFahrspuren; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstandFahrspuren), ref _IsUntersuchungsgegenstandFahrspuren, value); }
        }

        private bool _IsUntersuchungsgegenstaneFeuchtigkeit;
        public bool IsUntersuchungsgegenstaneFeuchtigkeit
        {
            get { return _IsUntersuchungsgegenstaneFeuchtigkeit; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstaneFeuchtigkeit), ref _IsUntersuchungsgegenstaneFeuchtigkeit, value); }
        }

        private bool _IsUntersuchungsgegenstandRisse;
        public bool IsUntersuchungsgegenstandRisse
        {
            get { return _IsUntersuchungsgegenstandRisse; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstandRisse), ref _IsUntersuchungsgegenstandRisse, value); }
        }

        private bool _IsUntersuchungsgegenstandSchaeden;
        public bool IsUntersuchungsgegenstandSchaeden
        {
            get { return _IsUntersuchungsgegenstandSchaeden; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstandSchaeden), ref _IsUntersuchungsgegenstandSchaeden, value); }
        }

        private bool _IsUntersuchungsgegenstandSetzungen;
        public bool IsUntersuchungsgegenstandSetzungen
        {
            get { return _IsUntersuchungsgegenstandSetzungen; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstandSetzungen), ref _IsUntersuchungsgegenstandSetzungen, value); }
        }

        private bool _IsUntersuchungsgegenstandVerschmutzungsgrad;
        public bool IsUntersuchungsgegenstandVerschmutzungsgrad
        {
            get { return _IsUntersuchungsgegenstandVerschmutzungsgrad; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstandVerschmutzungsgrad), ref _IsUntersuchungsgegenstandVerschmutzungsgrad, value); }
        }

        private bool _IsUntersuchungsgegenstandAllgZustand;
        public bool IsUntersuchungsgegenstandAllgZustand
        {
            get { return _IsUntersuchungsgegenstandAllgZustand; }
            set { SetPropertyValue(nameof(IsUntersuchungsgegenstandAllgZustand), ref _IsUntersuchungsgegenstandAllgZustand, value); }
        }

        private bool _IsZustandsprotokolleInnenraeume;
        /// <summary>
        /// XafDisplayName changes only the caption shown in the UI; the property and column names
        /// stay as declared. The same applies to the six flags that follow.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Innenräume")]
        public bool IsZustandsprotokolleInnenraeume
        {
            get { return _IsZustandsprotokolleInnenraeume; }
            set { SetPropertyValue(nameof(IsZustandsprotokolleInnenraeume), ref _IsZustandsprotokolleInnenraeume, value); }
        }

        private bool _IsZustandsprotokolleFassaden;
        [DevExpress.ExpressApp.DC.XafDisplayName("Fassaden")]
        public bool IsZustandsprotokolleFassaden
        {
            get { return _IsZustandsprotokolleFassaden; }
            set { SetPropertyValue(nameof(IsZustandsprotokolleFassaden), ref _IsZustandsprotokolleFassaden, value); }
        }

        private bool _IsZustandsprotokolleGleisanlagen;
        [DevExpress.ExpressApp.DC.XafDisplayName("Gleisanlagen")]
        public bool IsZustandsprotokolleGleisanlagen
        {
            get { return _IsZustandsprotokolleGleisanlagen; }
            set { SetPropertyValue(nameof(IsZustandsprotokolleGleisanlagen), ref _IsZustandsprotokolleGleisanlagen, value); }
        }

        private bool _IsZustandsprotokolleAussenanlagen;
        [DevExpress.ExpressApp.DC.XafDisplayName("Aussenanlagen")]
        public bool IsZustandsprotokolleAussenanlagen
        {
            get { return _IsZustandsprotokolleAussenanlagen; }
            set { SetPropertyValue(nameof(IsZustandsprotokolleAussenanlagen), ref _IsZustandsprotokolleAussenanlagen, value); }
        }

        private bool _IsZustandsprotokolleStrassen;
        [DevExpress.ExpressApp.DC.XafDisplayName("Strassen")]
        public bool IsZustandsprotokolleStrassen
        {
            get { return _IsZustandsprotokolleStrassen; }
            set { SetPropertyValue(nameof(IsZustandsprotokolleStrassen), ref _IsZustandsprotokolleStrassen, value); }
        }

        private bool _IsZustandsprotokolleKunstbauten;
        [DevExpress.ExpressApp.DC.XafDisplayName("Kunstbauten")]
        public bool IsZustandsprotokolleKunstbauten
        {
            get { return _IsZustandsprotokolleKunstbauten; }
            set { SetPropertyValue(nameof(IsZustandsprotokolleKunstbauten), ref _IsZustandsprotokolleKunstbauten, value); }
        }

        private bool _IsZustandsprotokolleEntwaesserungsanlagen;
        [DevExpress.ExpressApp.DC.XafDisplayName("Entwässerungsanlagen")]
        public bool IsZustandsprotokolleEntwaesserungsanlagen
        {
            get { return _IsZustandsprotokolleEntwaesserungsanlagen; }
            set { SetPropertyValue(nameof(IsZustandsprotokolleEntwaesserungsanlagen), ref _IsZustandsprotokolleEntwaesserungsanlagen, value); }
        }

        private string _ExperteZeile2;
        public string ExperteZeile2
        {
            get { return _ExperteZeile2; }
            set { SetPropertyValue(nameof(ExperteZeile2), ref _ExperteZeile2, value); }
        }

        private string _ExperteZeile3;
        public string ExperteZeile3
        {
            get { return _ExperteZeile3; }
            set { SetPropertyValue(nameof(ExperteZeile3), ref _ExperteZeile3, value); }
        }

        private Image _ExperteFoto;
        /// <summary>
        /// ImageValueConverter turns the Image into bytes for the column and back into an Image on
        /// load. Because Image compares by reference, assigning a new instance counts as a change
        /// even if its pixels are the same.
        /// </summary>
        [ValueConverter(typeof(ImageValueConverter))]
        public Image ExperteFoto
        {
            get { return _ExperteFoto; }
            set { SetPropertyValue(nameof(ExperteFoto), ref _ExperteFoto, value); }
        }

        private Image _ExperteUnterschrift;
        [ValueConverter(typeof(ImageValueConverter))]
        public Image ExperteUnterschrift
        {
            get { return _ExperteUnterschrift; }
            set { SetPropertyValue(nameof(ExperteUnterschrift), ref _ExperteUnterschrift, value); }
        }

        private bool _PrintEigentuemer;
        /// <summary>
        /// Defaults to true for new records through AfterConstruction; loaded records keep their
        /// stored value.
        /// </summary>
        public bool PrintEigentuemer
        {
            get { return _PrintEigentuemer; }
            set { SetPropertyValue(nameof(PrintEigentuemer), ref _PrintEigentuemer, value); }
        }

        private bool _PrintLegende;
        /// <summary>
        /// Also defaults to true for new records through AfterConstruction.
        /// </summary>
        public bool PrintLegende
        {
            get { return _PrintLegende; }
            set { SetPropertyValue(nameof(PrintLegende), ref _PrintLegende, value); }
        }

        private string _Titel;
        /// <summary>
        /// Holds the initial title set in AfterConstruction; there is no fallback if a user clears
        /// it, so it can be null or empty.
        /// </summary>
        public string Titel
        {
            get { return _Titel; }
            set { SetPropertyValue(nameof(Titel), ref _Titel, value); }
        }

        private string _BezeichnungEigentuemer;
        /// <summary>
        /// Defaults to a label string in AfterConstruction and stays editable, as does
        /// BezeichnungAuftraggeber.
        /// </summary>
        public string BezeichnungEigentuemer
        {
            get { return _BezeichnungEigentuemer; }
            set { SetPropertyValue(nameof(BezeichnungEigentuemer), ref _BezeichnungEigentuemer, value); }
        }

        private string _BezeichnungAuftraggeber;
        public string BezeichnungAuftraggeber
        {
            get { return _BezeichnungAuftraggeber; }
            set { SetPropertyValue(nameof(BezeichnungAuftraggeber), ref _BezeichnungAuftraggeber, value); }
        }

        private bool _PrintFotodok;
        /// <summary>
        /// Unlike PrintEigentuemer and PrintLegende, this is not set in AfterConstruction, so new
        /// records start with it false.
        /// </summary>
        public bool PrintFotodok
        {
            get { return _PrintFotodok; }
            set { SetPropertyValue(nameof(PrintFotodok), ref _PrintFotodok, value); }
        }

        private bool _IsSelectedForPrinting;
        /// <summary>
        /// Defaults to true for new records through AfterConstruction.
        /// </summary>
        public bool IsSelectedForPrinting
        {
            get { return _IsSelectedForPrinting; }
            set { SetPropertyValue(nameof(IsSelectedForPrinting), ref _IsSelectedForPrinting, value); }
        }

        #region Custom void Fields

        #region Custom void Int

        /// <summary>
        /// Hidden in both list and detail views but still persisted as columns, so these spare
        /// values can only be read or written from code; the ints start at 0.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false)]
        public int CustomInt1
        {
            get { return _CustomInt1; }
            set { SetPropertyValue(nameof(CustomInt1), ref _CustomInt1, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public int CustomInt2
        {
            get { return _CustomInt2; }
            set { SetPropertyValue(nameof(CustomInt2), ref _CustomInt2, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public int CustomInt3
        {
            get { return _CustomInt3; }
            set { SetPropertyValue(nameof(CustomInt3), ref _CustomInt3, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public int CustomInt4
        {
            get { return _CustomInt4; }
            set { SetPropertyValue(nameof(CustomInt4), ref _CustomInt4, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public int CustomInt5
        {
            get { return _CustomInt5; }
            set { SetPropertyValue(nameof(CustomInt5), ref _CustomInt5, value); }
        }

        /// <summary>
        /// The backing fields for the spare ints are declared below their properties; this order
        /// has no effect.
        /// </summary>
        private int _CustomInt1;
        private int _CustomInt2;
        private int _CustomInt3;
        private int _CustomInt4;
        private int _CustomInt5;
        #endregion Custom void Int

        #region Custom void String

        /// <summary>
        /// Mapped with XPO's default string column size, unlike the unlimited memo columns further
        /// down.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString1
        {
            get { return _CustomString1; }
            set { SetPropertyValue(nameof(CustomString1), ref _CustomString1, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString2
        {
            get { return _CustomString2; }
            set { SetPropertyValue(nameof(CustomString2), ref _CustomString2, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString3
        {
            get { return _CustomString3; }
            set { SetPropertyValue(nameof(CustomString3), ref _CustomString3, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString4
        {
            get { return _CustomString4; }
            set { SetPropertyValue(nameof(CustomString4), ref _CustomString4, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString5
        {
            get { return _CustomString5; }
            set { SetPropertyValue(nameof(CustomString5), ref _CustomString5, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString6
        {
            get { return _CustomString6; }
            set { SetPropertyValue(nameof(CustomString6), ref _CustomString6, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString7
        {
            get { return _CustomString7; }
            set { SetPropertyValue(nameof(CustomString7), ref _CustomString7, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString8
        {
            get { return _CustomString8; }
            set { SetPropertyValue(nameof(CustomString8), ref _CustomString8, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString9
        {
            get { return _CustomString9; }
            set { SetPropertyValue(nameof(CustomString9), ref _CustomString9, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public string CustomString10
        {
            get { return _CustomString10; }
            set { SetPropertyValue(nameof(CustomString10), ref _CustomString10, value); }
        }

        private string _CustomString1;
        private string _CustomString2;
        private string _CustomString3;
        private string _CustomString4;
        private string _CustomString5;
        private string _CustomString6;
        private string _CustomString7;
        private string _CustomString8;
        private string _CustomString9;
        private string _CustomString10;
        #endregion Custom void String

        #region Custom void Memo

        /// <summary>
        /// Size(Unlimited) maps to an unbounded text column. Delayed leaves the value out of the
        /// object's normal load, so it is fetched only when first read. The name passed to the
        /// delayed accessors must match the property name, and there is no backing field because
        /// XPO holds the value itself.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false), Size(SizeAttribute.Unlimited), Delayed()]
        public string CustomMemo1
        {
            // The first read of a loaded object issues a separate query for this column; later
            // reads use the cached value.
            get { return GetDelayedPropertyValue<string>("CustomMemo1"); }
            set { SetDelayedPropertyValue<string>("CustomMemo1", value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), Size(SizeAttribute.Unlimited), Delayed()]
        public string CustomMemo2
        {
            get { return GetDelayedPropertyValue<string>("CustomMemo2"); }
            set { SetDelayedPropertyValue<string>("CustomMemo2", value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), Size(SizeAttribute.Unlimited), Delayed()]
        public string CustomMemo3
        {
            get { return GetDelayedPropertyValue<string>("CustomMemo3"); }
            set { SetDelayedPropertyValue<string>("CustomMemo3", value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), Size(SizeAttribute.Unlimited), Delayed()]
        public string CustomMemo4
        {
            get { return GetDelayedPropertyValue<string>("CustomMemo4"); }
            set { SetDelayedPropertyValue<string>("CustomMemo4", value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), Size(SizeAttribute.Unlimited), Delayed()]
        public string CustomMemo5
        {
            get { return GetDelayedPropertyValue<string>("CustomMemo5"); }
            set { SetDelayedPropertyValue<string>("CustomMemo5", value); }
        }
        #endregion Custom void Memo

        #region Custom void DateTime

        /// <summary>
        /// Non-nullable, so an unset spare date is stored as DateTime.MinValue.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime CustomDate1
        {
            get { return _CustomDate1; }
            set { SetPropertyValue(nameof(CustomDate1), ref _CustomDate1, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime CustomDate2
        {
            get { return _CustomDate2; }
            set { SetPropertyValue(nameof(CustomDate2), ref _CustomDate2, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime CustomDate3
        {
            get { return _CustomDate3; }
            set { SetPropertyValue(nameof(CustomDate3), ref _CustomDate3, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime CustomDate4
        {
            get { return _CustomDate4; }
            set { SetPropertyValue(nameof(CustomDate4), ref _CustomDate4, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime CustomDate5
        {
            get { return _CustomDate5; }
            set { SetPropertyValue(nameof(CustomDate5), ref _CustomDate5, value); }
        }

        private DateTime _CustomDate1;
        private DateTime _CustomDate2;
        private DateTime _CustomDate3;
        private DateTime _CustomDate4;
        private DateTime _CustomDate5;
        #endregion Custom void DateTime

        #region Custom void Bool

        /// <summary>
        /// The spare booleans start as false for new records.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false)]
        public bool CustomBool1
        {
            get { return _CustomBool1; }
            set { SetPropertyValue(nameof(CustomBool1), ref _CustomBool1, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public bool CustomBool2
        {
            get { return _CustomBool2; }
            set { SetPropertyValue(nameof(CustomBool2), ref _CustomBool2, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public bool CustomBool3
        {
            get { return _CustomBool3; }
            set { SetPropertyValue(nameof(CustomBool3), ref _CustomBool3, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public bool CustomBool4
        {
            get { return _CustomBool4; }
            set { SetPropertyValue(nameof(CustomBool4), ref _CustomBool4, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false)]
        public bool CustomBool5
        {
            get { return _CustomBool5; }
            set { SetPropertyValue(nameof(CustomBool5), ref _CustomBool5, value); }
        }

        private bool _CustomBool1;
        private bool _CustomBool2;
        private bool _CustomBool3;
        private bool _CustomBool4;
        private bool _CustomBool5;
        #endregion Custom void Bool

        #region Custom void Image

        /// <summary>
        /// Hidden like the other spare fields, but stored through the same image converter as
        /// ExperteFoto.
        /// </summary>
        [VisibleInDetailView(false), VisibleInListView(false), ValueConverter(typeof(ImageValueConverter))]
        public Image CustomImage1
        {
            get { return _CustomImage1; }
            set { SetPropertyValue(nameof(CustomImage1), ref _CustomImage1, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), ValueConverter(typeof(ImageValueConverter))]
        public Image CustomImage2
        {
            get { return _CustomImage2; }
            set { SetPropertyValue(nameof(CustomImage2), ref _CustomImage2, value); }
        }

        private Image _CustomImage1;
        private Image _CustomImage2;
        #endregion Custom void Image
        #endregion Custom void Fields

        /// <summary>
        /// Explicit interface members forward to BaseObject's public Save and Delete, so code
        /// holding only an IIndexedBaseObject can persist this record.
        /// </summary>
        void IIndexedBaseObject.Save() => Save();

        /// <summary>
        /// Deleting through XPO also removes the aggregated Objekt, Pictures and AdditionalPictures
        /// together with the protocol.
        /// </summary>
        void IIndexedBaseObject.Delete() => Delete();
    }
}
