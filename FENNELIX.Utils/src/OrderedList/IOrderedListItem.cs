/*
 * Items give OrderedListHelper their Index, sibling collection and owner; the owner gets
 * BeginUpdate and EndUpdate around reorders.
 */
using System.Collections;

namespace FENNELIX.Utils.OrderedList
{
    public interface IOrderedListItem
    {
        int Index { get; set; }

        IEnumerable GetItemCollection();

        IOrderedListOwner GetOwner();
    }

    public interface IOrderedListOwner
    {
        void BeginUpdate(IEnumerable coll);
        void EndUpdate(IEnumerable coll);
    }


}
