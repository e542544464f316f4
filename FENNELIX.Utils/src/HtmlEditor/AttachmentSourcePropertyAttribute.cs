/*
 * Property attribute naming a collection property, a file attachment type and a pick list view id.
 * Only the type is checked, and null throws ArgumentNullException; both names are stored as given,
 * null included.
 */
using System;

namespace FENNELIX.Utils.HtmlEditor
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttachmentSourcePropertyAttribute : Attribute
    {
        public AttachmentSourcePropertyAttribute(string collectionPropertyName, Type fileAttachmentType, string pickListViewId)
        {
            if (fileAttachmentType == null) throw new ArgumentNullException("fileAttachmentType");

            CollectionPropertyName = collectionPropertyName;
            FileAttachmentType = fileAttachmentType;
            PickListViewId = pickListViewId;
        }

        public string CollectionPropertyName { get; set; }

        public Type FileAttachmentType { get; set; }

        public string PickListViewId { get; set; }
    }
}
