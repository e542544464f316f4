/*
 * Describes input for a mail merge. MailMergeRecipient pairs a contact object with a context
 * object and an optional language, which defaults to null. RecipientListsAttribute names recipient
 * lists on a class, and GetPossibleRecipientLists gathers those names for a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FENNELIX.Utils.MailMerge {
    public class MailMergeRecipient {
        public MailMergeRecipient(object contactObj, object contextObj, string lang = null) {
            ContactObj = contactObj;
            ContextObj = contextObj;
            Language = lang;
        }

        public object ContactObj { get; set; }

        public object ContextObj { get; set; }

        public string Language { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RecipientListsAttribute : Attribute {
        public RecipientListsAttribute(params string[] recipientLists) {
            RecipientLists = recipientLists;
        }

        public string[] RecipientLists { get; private set; }

        /// <summary>
        /// Inherited attributes are included. Names from every attribute found are appended in
        /// order with duplicates kept, and a type with no attribute yields an empty array.
        /// </summary>
        public static string[] GetPossibleRecipientLists(Type objType) {
            List<string> ret = new List<string>();
            var attrs = from attr in objType.GetCustomAttributes(typeof(RecipientListsAttribute), true).OfType<RecipientListsAttribute>( )
                        select attr;
            foreach (var attr in attrs) {
                ret.AddRange(attr.RecipientLists);
            }

            return ret.ToArray();
        }
    }
}
