/*
 * A PickList is a named, persistent list whose PickListItems are kept numbered by Index, and
 * adding or deleting an item through Items renumbers the rest. Two static helpers look items up by
 * list name and entry text. FindOrCreateItem creates a missing list or item, while FindClosestItem
 * never creates anything and falls back to a substring match. PickListAttribute turns a list name
 * into a criteria string on PickList.Name.
 */
using System;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace FENNELIX.Base.Helpers
{
    [NavigationItemAttribute()]
    [ImageName("PickList")]
    public class PickList : BaseObject
    {
        private XPCollection<PickListItem> items;
        private string name;

        public PickList(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Aggregated makes the items part of their list. The association name pairs this
        /// collection with PickListItem.PickList.
        /// </summary>
        [AggregatedAttribute, Association("RefList-RefListItems")]
        public XPCollection<PickListItem> Items
        {
            get
            {
                // Unhooking before hooking keeps a single handler on the collection, however often
                // this getter is read.
                if (items != null)
                {
                    items.ListChanged -= new ListChangedEventHandler(items_ListChanged);
                }
                items = GetCollection<PickListItem>("Items");
                items.ListChanged += new ListChangedEventHandler(items_ListChanged);
                return items;
            }
        }

        void items_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Skipped while the object is loading, so renumbering follows only real adds and
            // deletes.
            if (!IsLoading)
            {
                if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted)
                {
                    FENNELIX.Utils.OrderedList.OrderedListHelper.Renumber(Items, "Index");
                }
            }
        }


        [Indexed]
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

        /// <summary>
        /// Entry is used as a LIKE pattern, so % and _ in it act as wildcards, and the first
        /// matching item wins. If nothing matches, a new item named entry is added to the list, and
        /// the list itself may be created here.
        /// </summary>
        public static PickListItem FindOrCreateItem(Session session, string refListName, string entry)
        {
            PickList refList = session.FindObject<PickList>(new BinaryOperator("Name", refListName));
            if (refList == null)
            {
                refList = new PickList(session)
                {
                    Name = refListName
                };
                refList.Save();
            }
            // Filtering narrows the shared Items collection itself, so it is cleared after the
            // search, before a new item is added and the list renumbered.
            refList.Items.Filter = CriteriaOperator.Parse("Name LIKE ?", entry);
            PickListItem item;
            if (refList.Items.Count > 0)
            {
                item = refList.Items[0];
                refList.Items.Filter = null;
            }
            else
            {
                refList.Items.Filter = null;
                item = new PickListItem(session) {Name = entry};
                refList.Items.Add(item);
                item.Save();
            }
            return item;
        }

        /// <summary>
        /// Returns null when the list is missing. If no item matches the LIKE pattern, it takes the
        /// first item whose name occurs in entry, ignoring case. With items White and Red and entry
        /// "Red wine", Red is returned.
        /// </summary>
        public static PickListItem FindClosestItem(Session session, string refListName, string entry)
        {
            PickList refList = session.FindObject<PickList>(new BinaryOperator("Name", refListName));
            if (refList == null)
            {
                return null;
            }
            PickListItem item = null;
            refList.Items.Filter = CriteriaOperator.Parse("Name LIKE ?", entry);
            if (refList.Items.Count > 0)
            {
                item = refList.Items[0];
                refList.Items.Filter = null;
            }
            else
            {                
                refList.Items.Filter = null;
                foreach (PickListItem candidate in refList.Items)
                {
                    if (entry.ToLower().Contains(candidate.Name.ToLower()))
                    {
                        item = candidate;
                        break;
                    }
                }
            }            
            return item;
        }
    }



    [AttributeUsage(AttributeTargets.Property)]
    public class PickListAttribute : Attribute
    {
        public PickListAttribute(string pickListName)
        {
            // For a list named Colors, this gives PickList.Name=='Colors'.
            Criteria = string.Format("PickList.Name=='{0}'", pickListName);
        }

        public string Criteria { get; set; }
    }

}
