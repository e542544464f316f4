namespace FENNELIX.Utils.ObjectLinker
{
    /// <summary>
    /// interface that accieves the ObjectLinker to notify the linked object of changes made to its link on the tie tetween linked
    /// object and the linked linkedObject.
    /// </summary>
    public interface ILinkResponder
    {
        void AfterLinkedTo(object linkedTo);
        void AfterLinkRemovedTo(object previouslyLinkedObject);
    }
}
