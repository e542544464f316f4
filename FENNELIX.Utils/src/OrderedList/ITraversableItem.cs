/*
 * Ordered item with neighbour links that OrderedListHelper.Renumber resets and notifies.
 */
namespace FENNELIX.Utils.OrderedList
{
    public interface ITraversableItem : IOrderedListItem
    {
        ITraversableItem PreviousItem { get; set; }
        ITraversableItem NextItem { get; set; }

        void NeighboursChanged();

        void ItemsOrderChanged();
    }
}
