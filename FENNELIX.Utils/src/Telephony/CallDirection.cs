/*
 * Call direction, and how to react: nothing, create the object, or show a view.
 */
namespace FENNELIX.Utils.Telephony
{

    public enum CallDirection
    {
        Unknown,
        Incoming,
        Outgoing
    }

    public enum CallReaction
    {
        None,
        CreateObjectOnly,
        ShowViewAtStart,
        ShowViewAtEnd
    }

}
