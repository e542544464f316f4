/*
 * Contract for supplying default mail context information.
 */
namespace FENNELIX.Utils.Mail
{
	public interface IMailContextDefaults
	{
		MailContextInfo GetMailContextInfo();
	}

}
