/*
 * Describes a Viewpoint record template by its bill type, form, template and table names, its
 * attachment, line and batch flags, and how to build a key string from a document. LineType is
 * internal to this assembly.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
    public interface IVPTemplate
    {
        ViewpointBillType recordType { get; }
        string formName { get; }
        string templateName { get; }
        string tableName { get; }
        bool hasAttachment { get; }
        bool hasLine { get; }
        bool isBatch { get; }
        string GenerateKeyFieldString(Models.ViewpointDocument doc);
    }

    internal enum LineType
    {
        job,
        department,
        reviewerGroup
    }
}
