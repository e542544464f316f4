/*
 * Text that returns its translation for a language object or a language code.
 */
namespace FENNELIX.Utils.StringTags
{
    public interface ILocalizedText
    {
        string GetTranslation(ILanguage language);

        string GetTranslation(string langCode);
    }
}
