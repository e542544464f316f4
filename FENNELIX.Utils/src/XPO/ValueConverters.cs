/*
 * XPO value converters that persist reflection data as strings. PropertyInfoValueConverter stores
 * the declaring type's short name and the property name joined by a semicolon, and resolves them
 * back through ReflectionHelper.FindType. TypeValueConverter stores a type's full name, also
 * accepting an XPObjectType, and looks it up the same way. Values of any other kind are stored as
 * an empty string.
 */
using System;
using System.Reflection;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace FENNELIX.Utils.XPO
{
    public class ImageCompressionValueConverter
    {
    }

    /// <summary>
    /// Stores PropertyInfos as strings
    /// </summary>
    public class PropertyInfoValueConverter : DevExpress.Xpo.Metadata.ValueConverter
    {
        public override Type StorageType
        {
            get { return typeof (string); }
        }

        public override object ConvertToStorageType(object value)
        {
            // A property Name declared on class Person becomes "Person;Name"; only the short type
            // name is kept, without its namespace.
            if (value is PropertyInfo)
                return ((PropertyInfo) value).DeclaringType.Name + ";" + ((PropertyInfo) value).Name;
            return string.Empty;
        }

        public override object ConvertFromStorageType(object value)
        {
            // Expects the "Type;Property" form. The first part is looked up as a type and the
            // property is then found on it by name, giving null when either is not found.
            if (!string.IsNullOrEmpty(value as string))
            {
                string[] split = value.ToString().Split(new char[] {';'});
                string typeName = split[0];
                string propertyName = split[1];
                Type type = DevExpress.Persistent.Base.ReflectionHelper.FindType(typeName);
                if (type != null)
                    return type.GetProperty(propertyName);
            }
            return null;
        }
    }


    /// <summary>
    /// Stores Types as strings
    /// </summary>
    public class TypeValueConverter : DevExpress.Xpo.Metadata.ValueConverter
    {


        public override Type StorageType
        {
            get { return typeof(string); }
        }

        public override object ConvertToStorageType(object value)
        {
            // An XPObjectType is stored as the full name of the system type it describes.
            if (value is XPObjectType)
                return (value as XPObjectType).SystemType.FullName;
            else if (value is Type)
                return (value as Type).FullName;
            return string.Empty;
        }

        public override object ConvertFromStorageType(object value)
        {
            // A value that is not a string reaches FindType as null.
            return DevExpress.Persistent.Base.ReflectionHelper.FindType(value as string);
        }
    }



}
