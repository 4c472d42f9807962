/*
 * Builds a deletion record for a whole purchase order from an audit entry, keyed by company and PO
 * number. ParseKeyString takes the PO number. QueryForKeyId finds the KeyID still in bPOHD.
 * MarkSdbRecordsDeleted flags the organization's PurchaseOrders rows with that number and company
 * but another KeyId, saving once at the end.
 */
using System;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.Models.DeletionModels
{
    public class PurchaseOrderDeletion : IDeletionRecord
    {
        public int? Company { get; set; }
        public string PurchaseOrderNumber { get; set; }

        public int? ValidKeyId { get; set; }

        public void ParseKeyString(AuditHistory auditHistoryRecord)
        {
            var stringSet = auditHistoryRecord.KeyString;
            // Keeps everything after the first colon, so "AB:CD" gives "CD"; with no colon IndexOf
            // returns -1, nothing is removed and the whole key string becomes the PO number.
            PurchaseOrderNumber = stringSet.Remove(0, stringSet.IndexOf(":", StringComparison.Ordinal)+1);
            Company = auditHistoryRecord.Company;
        }

        public void QueryForKeyId(SqlConnection connection)
        {
            if (string.IsNullOrEmpty(PurchaseOrderNumber) || !Company.HasValue)
            {
                throw new System.Exception("You must parse the KeyString before querying for a KeyId");
            }
            var qKeyId =
                "SELECT KeyID FROM bPOHD WHERE PO = @PurchaseOrderNumber AND POCo = @Company";
            ValidKeyId = connection.ExecuteScalar<int?>(qKeyId, new { PurchaseOrderNumber, Company });
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId)
        {
            foreach (var record in await context.PurchaseOrders.Where(x =>
                x.OrganizationId == organizationId &&
                x.PurchaseOrderNumber == this.PurchaseOrderNumber &&
                x.Company == this.Company &&
                x.KeyId != this.ValidKeyId).ToArrayAsync())
            {
                record.Deleted = true;
            }
            await context.SaveChangesAsync();
        }
    }
}
