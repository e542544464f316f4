/*
 * Property attribute naming a file attachment type and a pick list view id. The type is required
 * and null throws ArgumentNullException, while the view id may be null.
 */
using System;

namespace FENNELIX.Utils.HtmlEditor
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttachmentSourceListViewAttribute : Attribute {
        public AttachmentSourceListViewAttribute(Type fileAttachmentType, string pickListViewId) {
            if (fileAttachmentType == null) throw new ArgumentNullException("fileAttachmentType");

            FileAttachmentType = fileAttachmentType;
            PickListViewId = pickListViewId;
        }

        public Type FileAttachmentType { get; set; }

        public string PickListViewId { get; set; }
    }
}
