/*
 * A PickListItem is one named entry with an integer Value, and it belongs to one PickList through
 * the RefList-RefListItems association. It implements IOrderedListItem so that OrderedListHelper
 * can number it by Index. GetItemCollection hands over the sibling items of its list, or null when
 * it has no list. GetOwner always returns null.
 */
using System;
using System.Collections.Generic;

using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using FENNELIX.Utils.OrderedList;

namespace FENNELIX.Base.Helpers
{    
    public class PickListItem : BaseObject, IOrderedListItem
    {
        protected int index;
        protected string name;
        protected PickList refList;
        protected int val;

        public PickListItem(Session session)
            : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // AfterConstruction runs only for newly created objects, not for ones loaded from the
            // database, so only a new item is given the index for the last position.
            Index = OrderedListHelper.GetIndexForLastPosition(this, "Index");
        }


        [VisibleInLookupListView(false)]
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                SetPropertyValue("Index", ref index, value);
            }
        }


        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                SetPropertyValue("Name", ref name, value);
            }
        }


        [VisibleInListView(false)]
        [Association("RefList-RefListItems"), VisibleInLookupListView(false)]
        public PickList PickList
        {
            get
            {
                return refList;
            }
            set
            {
                SetPropertyValue("PickList", ref refList, value);
            }
        }

        /// <summary>
        /// Value is stored apart from Index, so renumbering or reordering items leaves it
        /// unchanged.
        /// </summary>
        [VisibleInLookupListView(false)]
        public int Value
        {
            get
            {
                return val;
            }
            set
            {
                SetPropertyValue("Value", ref val, value);
            }
        }

        public virtual System.Collections.IEnumerable GetItemCollection()
        {
            if (PickList == null)
            {
                return null;
            }
            return PickList.Items;
        }

        public virtual IOrderedListOwner GetOwner()
        {
            return null;
        }        
    }
}
