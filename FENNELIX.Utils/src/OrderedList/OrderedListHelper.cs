/*
 * Keeps a collection of objects ordered by an int property, read and written through reflection
 * and named Index by default. Move operations shift one item's value by a fixed step or set it to
 * a given value, then call Renumber, which sorts the whole collection and rewrites the values as
 * 10, 20, 30 and so on; items implementing ITraversableItem also get their previous and next links
 * refreshed. When the item is an IOrderedListItem, its own collection is used if none is given,
 * and its owner brackets the change with BeginUpdate and EndUpdate. The two GetIndexFor methods
 * compute a value that sorts before or after every current item.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Persistent.Base;

namespace FENNELIX.Utils.OrderedList
{
    public static class OrderedListHelper
    {
        /// <summary>
        /// Spacing Renumber leaves between consecutive sort values.
        /// </summary>
        private const int IndexDelta = 10;
        /// <summary>
        /// Larger than IndexDelta, so with values spaced by IndexDelta a moved item passes exactly
        /// one neighbour: among 10, 20, 30, moving the 30 up gives 15, which sorts between 10 and
        /// 20.
        /// </summary>
        private const int MoveDelta = 15;

        /// <summary>
        /// Returned by GetIndexForLastPosition when there is no collection at all; it sits 100000
        /// below Int32.MaxValue.
        /// </summary>
        public static int DefaultLastPositionIndex
        {
            get { return Int32.MaxValue - 100000; }
        }

        public static int DefaultFirstPositionIndex
        {
            get { return IndexDelta; }
        }

        #region xtension methods

        /// <summary>
        /// Reads an int property by name through reflection; throws ApplicationException when the
        /// type has no such public property, and the cast fails if the property is not an int.
        /// </summary>
        public static int GetInt(this object obj, string propertyName)
        {
            PropertyInfo propInfo = obj.GetType().GetProperty(propertyName);
            if (propInfo == null)
                throw new ApplicationException(string.Format("SortProperty '{0}' does not exist in class {1}", propertyName, obj.GetType().FullName));
            return (int)propInfo.GetValue(obj, null);
        }

        /// <summary>
        /// Counterpart of GetInt that writes the value through reflection.
        /// </summary>
        public static void SetInt(this object obj, string propertyName, int value)
        {
            PropertyInfo propInfo = obj.GetType().GetProperty(propertyName);
            propInfo.SetValue(obj, value, null );
        }
        #endregion


        /// <summary>
        /// Sorts the items by their current value, then assigns 10, 20, 30 and so on in that order;
        /// for example, values 5, 40, 12 become 10, 30, 20. A null collection is ignored and an
        /// empty one changes nothing.
        /// </summary>
        public static void Renumber(IEnumerable collection, string sortPropertyName = "Index" )
        {
            if (collection == null)
                return;

            ITraversableItem prevItem = null;
            ITraversableItem nextItem = null;
            int index = DefaultFirstPositionIndex;

            // Materialised as a list so the loop can look ahead to the next item and know the
            // count; OrderBy is stable, so equal values keep the collection's enumeration order.
            List<object> itemsToSort =
                (from i in collection.OfType<object>()
                 orderby i.GetInt(sortPropertyName)
                 select i).ToList();

            for (int i = 0; i < itemsToSort.Count; i++)
            {
                itemsToSort[i].SetInt(sortPropertyName, index);
                index += IndexDelta;
                // Expects all items to be traversable when any is, since the successor is cast
                // directly; prevItem carries the previous traversable item into the next
                // iteration.
                if (itemsToSort[i] is ITraversableItem)
                {
                    if (i == itemsToSort.Count - 1)
                        nextItem = null;
                    else
                        nextItem = (ITraversableItem)itemsToSort[i + 1];

                    // Only items whose links actually differ are rewritten and get
                    // NeighboursChanged.
                    bool neighboursChanged = ((ITraversableItem)itemsToSort[i]).PreviousItem != prevItem || ((ITraversableItem)itemsToSort[i]).NextItem != nextItem;
                    if (neighboursChanged)
                    {
                        ((ITraversableItem)itemsToSort[i]).PreviousItem = prevItem;
                        ((ITraversableItem)itemsToSort[i]).NextItem = nextItem;
                        ((ITraversableItem)itemsToSort[i]).NeighboursChanged();
                    }
                    prevItem = (ITraversableItem)itemsToSort[i];
                }
            }

            //notify all items that their order has changed
            bool itemsAreTraversable = (itemsToSort.Count > 0 && itemsToSort[0] is ITraversableItem);
            // Decided from the first item alone; every item then gets ItemsOrderChanged, including
            // those whose neighbours stayed the same.
            if (itemsAreTraversable)
            {
                foreach (ITraversableItem item in itemsToSort)
                    item.ItemsOrderChanged();
            }
        }

        /// <summary>
        /// Lowers the item's value by MoveDelta and renumbers, so the first item stays first.
        /// EndUpdate runs even if renumbering throws, and receives the item's own collection rather
        /// than the one passed in.
        /// </summary>
        public static void MoveUp(object item, string sortPropertyName = "Index", IEnumerable collection = null)
        {
            IOrderedListItem listItem = item as IOrderedListItem;
            if (collection == null && listItem != null)
                collection = listItem.GetItemCollection();
            if (listItem != null && listItem.GetOwner() != null)
                listItem.GetOwner().BeginUpdate(collection);
            try
            {
                item.SetInt(sortPropertyName, item.GetInt(sortPropertyName) - MoveDelta);
                Renumber(collection, sortPropertyName);
            }
            finally
            {
                if (listItem != null && listItem.GetOwner() != null)
                    listItem.GetOwner().EndUpdate(listItem.GetItemCollection());
            }
        }

        /// <summary>
        /// Mirror of MoveUp: among A10, B20, C30, D40, moving B down sets it to 35, which sorts
        /// between C and D and renumbers to 30.
        /// </summary>
        public static void MoveDown(object item, string sortPropertyName = "Index", IEnumerable collection = null)
        {
            IOrderedListItem listItem = item as IOrderedListItem;
            if (collection == null && listItem != null)
                collection = listItem.GetItemCollection();
            if (listItem != null && listItem.GetOwner() != null)
                listItem.GetOwner().BeginUpdate(collection);
            try
            {
                item.SetInt(sortPropertyName, item.GetInt(sortPropertyName) + MoveDelta);
                Renumber(collection, sortPropertyName);
            }
            finally
            {
                if (listItem != null && listItem.GetOwner() != null)
                    listItem.GetOwner().EndUpdate(listItem.GetItemCollection());
            }
        }

        /// <summary>
        /// destIndex is a raw sort value, not a position: among A10, B20, C30, moving A to 25 sorts
        /// it between B and C, giving B10, A20, C30.
        /// </summary>
        public static void MoveToIndex(object item, int destIndex, string sortPropertyName = "Index", IEnumerable collection = null )
        {
            IOrderedListItem listItem = item as IOrderedListItem;
            if (collection == null && listItem != null)
                collection = listItem.GetItemCollection();
            if (listItem != null && listItem.GetOwner() != null)
                listItem.GetOwner().BeginUpdate(collection);
            try
            {
                item.SetInt(sortPropertyName, destIndex );
                Renumber(collection, sortPropertyName);
            }
            finally
            {
                if (listItem != null && listItem.GetOwner() != null)
                    listItem.GetOwner().EndUpdate(listItem.GetItemCollection());
            }
        }

        /// <summary>
        /// Starts at IndexDelta and, for each item at or below the running value, drops to that
        /// item's value minus IndexDelta; since the value only falls, the result sorts before every
        /// item. Values 10, 20, 30 give 0, and it can go negative; an empty or missing collection
        /// gives 10.
        /// </summary>
        public static int GetIndexForFirstPosition(object item, string sortPropertyName = "Index", IEnumerable collection = null)
        {
            int index = DefaultFirstPositionIndex;
            IOrderedListItem listItem = item as IOrderedListItem;
            if (collection == null && listItem != null)
                collection = listItem.GetItemCollection();

            if (collection != null)
                foreach (object currItem in collection)
                {
                    if (currItem.GetInt(sortPropertyName) <= index)
                        index = currItem.GetInt(sortPropertyName) - IndexDelta;
                }
            return index;
        }

        /// <summary>
        /// Starts at IndexDelta and, for each item at or above the running value, rises to that
        /// item's value plus IndexDelta, so the result sorts after every item: values 10, 20, 30
        /// give 40, and an empty collection gives 10. With no collection it returns
        /// DefaultLastPositionIndex.
        /// </summary>
        public static int GetIndexForLastPosition(object item, string sortPropertyName = "Index", IEnumerable collection = null)
        {
            int index = IndexDelta;
            IOrderedListItem listItem = item as IOrderedListItem;
            if (collection == null && listItem != null)
                collection = listItem.GetItemCollection();

            if (collection != null)
                foreach (object obj in collection)
                {
                    if (obj.GetInt(sortPropertyName) >= index)
                        index = obj.GetInt(sortPropertyName) + IndexDelta;
                }
            else
                index = DefaultLastPositionIndex;
            return index;
        }

    }
}
