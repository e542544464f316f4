/*
 * XPO value converter that stores a Color as its Int32 ARGB value and converts it back. Any input
 * of another type converts to null. For example, Color.Red is stored as -65536.
 */
using DevExpress.Xpo.Metadata;
using System.Drawing;
using System;


namespace FENNELIX.Utils.Misc
{
    public class ColorValueConverter : ValueConverter
    {
        public override Type StorageType { get { return typeof(Int32); } }
        public override object ConvertToStorageType(object value)
        {
            if (!(value is Color)) return null;
            return ((Color)value).ToArgb();
        }
        public override object ConvertFromStorageType(object value)
        {
            if (!(value is Int32)) return null;
            return Color.FromArgb((Int32)value);
        }
    }
}
