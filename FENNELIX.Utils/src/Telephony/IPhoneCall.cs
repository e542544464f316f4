/*
 * Notified with call details when a call starts, and again when it ends.
 */
namespace FENNELIX.Utils.Telephony
{

    public interface IPhoneCall
    {
        void CallStarted(CallInfoBaseEventArgs infos);
        void CallEnded();
    }

}
