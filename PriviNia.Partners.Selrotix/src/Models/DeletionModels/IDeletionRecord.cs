/*
 * Declares a deletion record that parses its key from an AuditHistory row, queries its key id over
 * a SQL connection, serializes itself, and marks the matching SDB records deleted for an
 * organization.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;

namespace PriviNia.Partners.Selrotix.Models.DeletionModels
{
    public interface IDeletionRecord
    {
        int? ValidKeyId { get; set; }
        int? Company { get; set; }

        void ParseKeyString(AuditHistory auditHistoryRecord);
        void QueryForKeyId(SqlConnection connection);
        string Serialize();
        Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId);
    }
}
