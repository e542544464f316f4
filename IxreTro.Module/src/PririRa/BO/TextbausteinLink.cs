/*
 * Joins Commission and Textbaustein many-to-many, where each link holds its position among one
 * commission's links. As an IOrderedListItem, a link gives OrderedListHelper its sibling list
 * through GetItemCollection and its owner through GetOwner. A new link gets its starting Index
 * from the helper in AfterConstruction. Titel and Text only pass through values of the linked
 * block.
 */
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using FENNELIX.Utils.OrderedList;

namespace PririRa.BO
{
    /// <summary>
    /// Assignment table for <see cref="Commission"/> and <see cref="Textbaustein"/> with a current index on the <see cref="Commission"/> side
    /// <para>(User selects several <see cref="Textbaustein"/>  per <see cref="Commission"/>) => N:N</para>
    /// </summary>
    public class TextbausteinLink : BaseObject, IOrderedListItem
    {
        public TextbausteinLink(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Runs once for each newly created link. The helper gets this object and the name of
            // the property to number, and its result becomes the link's first Index.
            Index = OrderedListHelper.GetIndexForLastPosition(this, nameof(Index));
        }
        [Association("Commission-TextbausteinLinks")]
        public Commission Commission
        {
            get { return _Commission; }
            set { SetPropertyValue<Commission>(nameof(Commission), ref _Commission, value); }
        }
        private int _Index;
        public int Index
        {
            get { return _Index; }
            set { SetPropertyValue<int>(nameof(Index), ref _Index, value); }
        }
        [Association("Textbaustein-TextbausteinLinks")]
        public Textbaustein Textbaustein
        {
            get { return _Textbaustein; }
            set { SetPropertyValue<Textbaustein>(nameof(Textbaustein), ref _Textbaustein, value); }
        }
        /// <summary>
        /// Has only a getter, so XPO stores no column for it. It returns null while no Textbaustein
        /// is linked.
        /// </summary>
        public string Titel
        {
            get
            {
                if (Textbaustein != null)
                    return Textbaustein.Titel;
                return null;
            }
        }
        /// <summary>
        /// Reading this loads the block's delayed Text, since it goes through Textbaustein.Text.
        /// </summary>
        public string Text
        {
            get
            {
                if (Textbaustein != null)
                    return Textbaustein.Text;
                return null;
            }
        }
        private Commission _Commission;
        private Textbaustein _Textbaustein;
        /// <summary>
        /// The siblings are the owning commission's links, including this one once it is attached.
        /// The null-conditional gives null while Commission is unset.
        /// </summary>
        public System.Collections.IEnumerable GetItemCollection()
        {
            return Commission?.TextbausteinLinks;
        }
        /// <summary>
        /// Returns the same Commission whose TextbausteinLinks GetItemCollection gives, so owner
        /// and list always match.
        /// </summary>
        public IOrderedListOwner GetOwner()
        {
            return Commission;
        }
    }
}
