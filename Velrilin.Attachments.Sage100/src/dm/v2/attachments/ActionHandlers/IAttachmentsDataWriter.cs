/*
 * Declares writing an attachment and its detail record, returning JSON, and checking that an owner
 * and its parent both exist.
 */
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Sage100.dm.v2.attachments.ActionHandlers
{
    public interface IAttachmentsDataWriter
    {
        JObject WriteAttachmentAndDetailRecord(LinkDocumentDetail documentDetail);
        bool ObjectAndParentExist(string ownerTable, string ownerId, string parentTable, string parentId);
    }
}
