/*
 * Property attribute holding one property name. Since the setter is private, only the constructor
 * sets it.
 */
using System;

namespace FENNELIX.Utils.Misc {
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class ClassMemberEditorSettingsAttribute : Attribute {
        public ClassMemberEditorSettingsAttribute(string typePropertyName) {
            TypePropertyName = typePropertyName;
        }

        public string TypePropertyName { get; private set; }
    }
}
