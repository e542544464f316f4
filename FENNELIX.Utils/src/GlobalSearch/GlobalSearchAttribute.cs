using System;

namespace FENNELIX.Utils.GlobalSearch {
    /// <summary>
    /// If and how the class is included in a global search.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GlobalSearchAttribute : Attribute {
        /// <summary>
        /// If false the type will not be searched, default is true.
        /// When false Criteria will be ignored.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// A criteria to be used on all objects in the search.
        /// Search only objects that are Enabled.
        /// </summary>
        public string ActiveCriteria { get; set; }

        /// <summary>
        /// The parameterless form enables search, since a plain bool would default to false.
        /// </summary>
        public GlobalSearchAttribute() {
            Enabled = true;
        }

        /// <summary>
        /// ActiveCriteria stays null in this form.
        /// </summary>
        public GlobalSearchAttribute(bool enabled) {
            Enabled = enabled;
        }

        public GlobalSearchAttribute(bool enabled, string activeCriteria) {
            Enabled = enabled;
            ActiveCriteria = activeCriteria;
        }
    }
}
