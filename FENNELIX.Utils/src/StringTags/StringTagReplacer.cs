using System;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Xpo;

namespace FENNELIX.Utils.StringTags
{
    /// <summary>
    /// Implements basic string replacements based on a regex pattern.
    /// All tags start/end with the percent (%) sign.
    /// Each tag is evaluated as an expression on the given XPBaseObject,
    /// e.g. %StringTag% (if the expression evaluates to null the tag is replaced by an empty string).
    /// A format string (as defined by the .Net string.Format command) can follow a colon,
    /// e.g. %DateTag:yyyy-MM-dd% will return 2010-05-11
    /// Optionally double spaces and empty lines are removed from the result.
    /// </summary>
    public static class StringTagReplacer
    {
        public static string ReplaceTags(string template, XPBaseObject rootObject, ILanguage language = null, bool removeDoubleSpaces = true, bool removeEmptyLines = true, string prefix = null)
        {
            return ReplaceTags(template, rootObject, language != null ? language.Code : null, removeDoubleSpaces, removeEmptyLines, prefix);
        }

        public static string ReplaceTags(string template, XPBaseObject rootObject, 
                                         string langCode = null,
                                         bool removeDoubleSpaces = true, bool removeEmptyLines = true, string prefix = null )
        {

            if (template == null)
                return null;

            string  tagRegEx = @"%" + (prefix == null ? string.Empty : prefix + "\\.") + "([.\\w<>\\-+/\\[\\](), ]*)(?:%|(?::(.[^%]*)%))";

            Regex regEx = new Regex(tagRegEx);

            foreach (Match match in regEx.Matches(template))
            {
                string replacement;
                object evaluationResult = rootObject.Evaluate(match.Groups[1].Value);

                if (evaluationResult == null)
                    replacement = string.Empty;
                else if (evaluationResult is string)
                    replacement = (string)evaluationResult;
                else if (evaluationResult is ILocalizedText)
                {
                    replacement = ((ILocalizedText)evaluationResult).GetTranslation(langCode);
                    replacement = StringTagReplacer.ReplaceTags(replacement, rootObject, langCode, removeDoubleSpaces, removeEmptyLines, prefix);
                }
                else if (match.Groups.Count > 2 && !string.IsNullOrEmpty(match.Groups[2].Value))
                    replacement = string.Format("{0:" + match.Groups[2].Value + "}", evaluationResult);
                else
                    replacement = evaluationResult.ToString();

                template = template.Replace(match.Value, replacement);
            }

            if (removeDoubleSpaces)
            {
                // Remove double spaces
                Regex doubleSpaces = new Regex(" {2,}");

                template = doubleSpaces.Replace(template, " ");
            }

            if (removeEmptyLines)
            {
                // Remove Empty Lines
                template = string.Join("\r\n", template.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
            }

            return template;
        }

 
    }

}
