using System;

namespace FENNELIX.Utils.OrderedList {
    /// <summary>
    /// Use only with lists ordered using the OrderedListHelper
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManualOrderAttribute : Attribute {
        /// <summary>
        /// Holds only the name of the property that stores the manual sort position. It is not
        /// validated here.
        /// </summary>
        public ManualOrderAttribute(string sortPropertyName) {
            SortPropertyName = sortPropertyName;
        }

        public string SortPropertyName { get; set; }
    }
}
