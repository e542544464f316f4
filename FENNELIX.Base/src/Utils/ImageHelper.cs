/*
 * Resolves the icon image of a class or enum type from the first ImageNameAttribute found on it or
 * inherited from a base type. It returns null when no attribute is present; the two methods share
 * the same logic.
 */
using System;
using System.Drawing;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace FENNELIX.Base.Utils {
    public static class ImageHelper {
        public static Image GetClassIcon(Type type) {
            object[] attrs = type.GetCustomAttributes(typeof(ImageNameAttribute), true);
            // No attribute means no icon, so callers must handle null.
            if(attrs.Length == 0) return null;
            ImageNameAttribute imageName = attrs[0] as ImageNameAttribute;
            if(imageName != null) {
                // The name is resolved through the shared ImageLoader instance, and the image is
                // taken from the returned image info.
                return ImageLoader.Instance.GetImageInfo(imageName.ImageName).Image;
            }
            return null;
        }
        public static Image GetEnumIcon(Type type) {
            object[] attrs = type.GetCustomAttributes(typeof(ImageNameAttribute), true);
            if(attrs.Length == 0) return null;
            ImageNameAttribute imageName = attrs[0] as ImageNameAttribute;
            if(imageName != null) {
                return ImageLoader.Instance.GetImageInfo(imageName.ImageName).Image;
            }
            return null;
        }
    }
}
