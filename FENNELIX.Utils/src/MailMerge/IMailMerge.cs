/*
 * Contract for supplying mail merge recipients, optionally limited to one recipient group.
 */
namespace FENNELIX.Utils.MailMerge
{
    public  interface IMailMerge
    {
        MailMergeRecipient[] GetMailMergeRecipients(string recipientGroup = null);
    }
}
