/*
 * A persistent text block with a title, a position Index and a full text. Each block belongs to
 * one TextbausteinKategorie and is linked to commissions through TextbausteinLink records.
 * TextbausteinDTO holds a plain copy of Index, Titel and Text with no session or associations.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using System;
using FENNELIX.Utils.OrderedList;

namespace PririRa.BO
{
    /// <summary>
    /// Container for the text of the FENROMEX Texbausteine
    /// </summary>
    public class Textbaustein : BaseObject
    {
        public Textbaustein(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set { SetPropertyValue(nameof(Index), ref _Index, value); }
        }
        private string _Titel;
        public string Titel
        {
            get { return _Titel; }
            set { SetPropertyValue(nameof(Titel), ref _Titel, value); }
        }
        /// <summary>
        /// An unlimited Size gives a column with no length limit. Delayed means the text is loaded
        /// only when first read, not with the object. The name passed to the get and set calls must
        /// match the property name.
        /// </summary>
        [Size(SizeAttribute.Unlimited),
            DelayedAttribute()]
        public string Text
        {
            get { return GetDelayedPropertyValue<string>("Text"); }
            set { SetDelayedPropertyValue<string>("Text", value); }
        }

        /// <summary>
        /// The association name must match the one on TextbausteinKategorie.Textbausteine. That
        /// side is Aggregated, so the block is owned by its category.
        /// </summary>
        [Association("TextbausteinKategorie-Textbausteine")]
        public TextbausteinKategorie TextbausteinKategorie
        {
            get { return _TextbausteinKategorie; }
            set { SetPropertyValue<TextbausteinKategorie>(nameof(TextbausteinKategorie), ref _TextbausteinKategorie, value); }
        }
        /// <summary>
        /// Pairs with TextbausteinLink.Textbaustein. This collection is not aggregated, so links
        /// are separate objects.
        /// </summary>
        [Association("Textbaustein-TextbausteinLinks")]
        public XPCollection<TextbausteinLink> TextbausteinLinks
        {
            get { return GetCollection<TextbausteinLink>(nameof(TextbausteinLinks)); }
        }

        private TextbausteinKategorie _TextbausteinKategorie;
    }
    public class TextbausteinDTO
    {
        public int Index;
        public string Titel;
        public string Text;
    }
}
