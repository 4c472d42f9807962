/*
 * Reads a subcontract number from an audit-history key string, finds the key ID still held for it
 * in bSLHD, and flags the other local subcontract rows with that number and company as deleted.
 * The calls must run in order: parse, then query, then mark.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Partners.Selrotix.Models;
using Newtonsoft.Json;


namespace PriviNia.Partners.Selrotix.Models.DeletionModels
{
    public class SubcontractDeletion: IDeletionRecord
    {
        public int? ValidKeyId { get; set; }
        public int? Company { get; set; }
        public string SubcontractNumber { get; set; }

        public void ParseKeyString(AuditHistory auditHistoryRecord)
        {
            var keyString = auditHistoryRecord.KeyString;
            // Keeps everything after the first colon, so "X:12-A" gives "12-A". With no colon,
            // IndexOf returns -1, the count becomes 0 and the whole string is kept.
            SubcontractNumber = keyString.Remove(0, keyString.IndexOf(":", StringComparison.Ordinal) + 1);
            Company = auditHistoryRecord.Company;
            
        }

        public void QueryForKeyId(SqlConnection connection)
        {
            if (string.IsNullOrEmpty(SubcontractNumber) || Company == null)
            {
                throw new Exception("You must parse the KeyString before querying for a KeyId");
            }

            var query = "SELECT KeyID FROM bSLHD WHERE SL = @SubcontractNumber AND SLCo = @Company";

            // ValidKeyId stays null when bSLHD has no matching row.
            ValidKeyId = connection.ExecuteScalar<int?>(query, new { SubcontractNumber, Company });
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId)
        {
            // The row whose KeyId equals ValidKeyId is spared. Every other row with this number
            // and company in the organization is flagged and then saved once.
            foreach (var item in await context.Subcontracts.Where(x => x.OrganizationId == organizationId && x.SubcontractNumber == SubcontractNumber && x.Company == Company && x.KeyId != ValidKeyId).ToArrayAsync())
            {
                item.Deleted = true;
            }
            await context.SaveChangesAsync();
        }
    }
}
