/*
 * Contract for a language exposing a Name and a Code.
 */
namespace FENNELIX.Utils.StringTags
{
	public interface ILanguage
	{
		string Name { get; }
		string Code { get; }
	}
}
