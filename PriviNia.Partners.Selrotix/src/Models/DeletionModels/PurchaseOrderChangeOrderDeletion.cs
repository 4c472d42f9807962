/*
 * Builds a deletion record for a purchase-order change-order detail line from an audit entry.
 * ParseKeyString takes the batch month, transaction number, PO number and item number from four
 * colon-separated segments, and the company from the entry itself. QueryForKeyId looks up the
 * matching KeyID in bPOCD using all five values. MarkSdbRecordsDeleted flags the organization's
 * PurchaseOrderChangeOrderItems rows with the same five values and a different KeyId.
 * ParseKeyString must run first, because the query throws when the PO number or company is
 * missing.
 */
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;
using System;

namespace PriviNia.Partners.Selrotix.Models.DeletionModels
{
    public class PurchaseOrderChangeOrderDeletion : IDeletionRecord
    {
        public int? Company { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public int? PurchaseOrderTransactionNumber { get; set; }
        public DateTime? BatchMonth { get; set; }
        public int? PurchaseOrderItemNumber { get; set; }
        public int? ValidKeyId { get; set; }

        public void ParseKeyString(AuditHistory auditHistoryRecord)
        {
            var stringSet = auditHistoryRecord.KeyString.Split(':');
            // Each segment loses a fixed-length tail (8, 3, 7 and 9 characters) and then its first
            // character; with a 12-character second segment, 3 characters remain for the date.
            var batchReceived = stringSet[1].Remove(stringSet[1].Length - 8, 8).Remove(0, 1);
            var postedBy = stringSet[2].Remove(stringSet[2].Length - 3, 3).Remove(0, 1);
            var purchaseOrderNumber = stringSet[3].Remove(stringSet[3].Length - 7, 7).Remove(0, 1);
            var purchaseOrderItemNumber = stringSet[4].Remove(stringSet[4].Length - 9, 9).Remove(0, 1);

            var batchReceivedDate = new DateTime();
            var postedByInt = 0;
            var purchaseOrderItemNumberInt = 0;
            // Failed parses leave DateTime.MinValue and 0, so BatchMonth,
            // PurchaseOrderTransactionNumber and PurchaseOrderItemNumber are never null after
            // parsing; DateTime.TryParse reads the text using the current culture.
            DateTime.TryParse(batchReceived, out batchReceivedDate);
            int.TryParse(postedBy, out postedByInt);
            int.TryParse(purchaseOrderItemNumber, out purchaseOrderItemNumberInt);

            PurchaseOrderNumber = purchaseOrderNumber;
            BatchMonth = batchReceivedDate;
            PurchaseOrderItemNumber = purchaseOrderItemNumberInt;
            PurchaseOrderTransactionNumber = postedByInt;
            Company = auditHistoryRecord.Company;
        }

        public void QueryForKeyId(SqlConnection connection)
        {
            if (string.IsNullOrEmpty(PurchaseOrderNumber) || !Company.HasValue)
            {
                throw new System.Exception("You must parse the KeyString before querying for a KeyId");
            }
            var qKeyId =
                @"SELECT KeyID FROM bPOCD 
                            WHERE PO = @PurchaseOrderNumber 
                            AND POCo = @Company 
                            AND Mth = @BatchMonth 
                            AND POTrans = @PurchaseOrderTransactionNumber 
                            AND POItem = @PurchaseOrderItemNumber";
            // Dapper binds each property of the anonymous object to the @ parameter of the same
            // name, so a property rename must be matched in the SQL.
            ValidKeyId = connection.ExecuteScalar<int?>(qKeyId, new
            {
                PurchaseOrderNumber,
                Company,
                BatchMonth,
                PurchaseOrderTransactionNumber,
                PurchaseOrderItemNumber
            });
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId)
        {
            foreach (var record in await context.PurchaseOrderChangeOrderItems.Where(x =>
                x.OrganizationId == organizationId &&
                x.PurchaseOrderNumber == this.PurchaseOrderNumber &&
                x.Company == this.Company &&
                x.PurchaseOrderTransactionNumber == this.PurchaseOrderTransactionNumber &&
                x.PurchaseOrderItemNumber == this.PurchaseOrderItemNumber &&
                x.BatchMonth == this.BatchMonth &&
                x.KeyId != this.ValidKeyId).ToArrayAsync())
            {
                record.Deleted = true;
            }
            await context.SaveChangesAsync();
        }
    }
}
