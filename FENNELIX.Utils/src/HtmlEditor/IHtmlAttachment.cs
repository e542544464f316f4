/*
 * Contract for an attachment identified by a Guid and carrying its file data.
 */
using System;
using DevExpress.Persistent.Base;

namespace FENNELIX.Utils.HtmlEditor
{
    public interface IHtmlAttachment
    {
        Guid AttachmentId { get; set; }
        IFileData FileData { get; }
    }
}
