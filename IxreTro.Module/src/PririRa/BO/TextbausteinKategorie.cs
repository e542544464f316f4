/*
 * A persistent category that groups text blocks under a title and an Index. The aggregated
 * Textbausteine collection makes its blocks owned parts of the category. TextbausteinKategorieDTO
 * nests TextbausteinDTO copies of those blocks under the category's Index and Titel.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using FENNELIX.Utils.OrderedList;

namespace PririRa.BO
{
    /// <summary>
    /// types of text fragments (<see cref="Textbaustein"/>)
    /// </summary>
    public class TextbausteinKategorie : BaseObject
    {
        public TextbausteinKategorie(Session session) : base(session) { }        

        private string _Titel;
        public string Titel
        {
            get { return _Titel; }
            set { SetPropertyValue<string>(nameof(Titel), ref _Titel, value); }
        }

        /// <summary>
        /// Aggregated means the blocks are part of the category and are deleted with it. The
        /// association name must equal the one on Textbaustein.TextbausteinKategorie.
        /// </summary>
        [Association("TextbausteinKategorie-Textbausteine"),
        Aggregated()]
        public XPCollection<Textbaustein> Textbausteine
        {
            get { return GetCollection<Textbaustein>(nameof(Textbausteine)); }
        }

        private int _Index;
        public int Index
        {
            get { return _Index; }
            set { SetPropertyValue<int>(nameof(Index), ref _Index, value); }
        }
    }
    public class TextbausteinKategorieDTO
    {
        public int Index;
        public string Titel;
        public TextbausteinDTO[] Textbausteine;
    }
}
