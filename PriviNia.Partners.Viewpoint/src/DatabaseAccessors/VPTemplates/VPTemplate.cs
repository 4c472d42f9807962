/*
 * Defines the base template contract and a line type enum. The contract covers the record type,
 * form, template and table names, flags for attachments, lines and batching, and a key string
 * built from a document.
 */
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
	internal enum LineType
	{
		job,
		department,
		reviewerGroup
	}
    public interface IVPTemplate
    {
        ViewpointBillType recordType { get; }
        string formName { get; }
        string templateName { get; }
        string tableName { get; }
        bool hasAttachment { get; }
        bool hasLine { get; }
        bool isBatch { get; }
        string GenerateKeyFieldString(ViewpointDocument doc);
    }
}
