/*
 * Reads a subcontract change-order identity from an audit-history key string, looks up the key ID
 * the source still holds for it, and flags the other matching local rows as deleted.
 * ParseKeyString must run first, because it fills the fields that QueryForKeyId sends as bSLCD
 * parameters and that MarkSdbRecordsDeleted filters on. ValidKeyId, set by the query, is the one
 * row the deletion step leaves alone.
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
    public class SubcontractChangeOrderDeletion : IDeletionRecord
    {
        public int? ValidKeyId { get; set; }
        public int? Company { get; set; }
        public int? SubcontractTransactionNumber { get; set; }
        public DateTime? BatchMonth { get; set; }
        public int? SubcontractItemNumber { get; set; }
        public string SubcontractNumber { get; set; }

        public void ParseKeyString(AuditHistory auditHistoryRecord)
        {
            // Segments 1 to 4 of the colon-split string are read, so fewer than five segments
            // makes the indexing throw.
            var keyStringArray = auditHistoryRecord.KeyString.Split(':');
            var mth = keyStringArray[1];
            // Each segment loses its first character and a fixed count of trailing characters (8
            // here, then 3, 7 and 12), so a segment shorter than that count plus one makes Remove
            // throw.
            var mthStripped = mth.Remove(mth.Length - 8, 8).Remove(0, 1);
            var sltrns = keyStringArray[2];
            var sltrnsStripped = sltrns.Remove(sltrns.Length - 3, 3).Remove(0, 1);
            var sl = keyStringArray[3];
            var slStripped = sl.Remove(sl.Length - 7, 7).Remove(0, 1);
            var slItemString = keyStringArray[4];
            var slItemStripped = slItemString.Remove(slItemString.Length - 12, 12).Remove(0, 1);
            // Results are assigned even when parsing fails, so a bad value becomes 0 or
            // DateTime.MinValue rather than null.
            int.TryParse(slItemStripped, out var slItem);
            int.TryParse(sltrnsStripped, out var slTransactionNumber);
            DateTime.TryParse(mthStripped, out var mTh);
            BatchMonth = mTh;
            SubcontractNumber = slStripped;
            SubcontractTransactionNumber = slTransactionNumber;
            SubcontractItemNumber = slItem;
            Company = auditHistoryRecord.Company;
        }

        public void QueryForKeyId(SqlConnection connection)
        {

            // Zeros left by failed parses pass this guard.
            if (SubcontractTransactionNumber == null || Company == null)
            {
                throw new Exception("You must parse the KeyString before querying for a KeyId");
            }

            var query = @"SELECT KeyID FROM bSLCD 
                            WHERE SL = @SubcontractNumber 
                            AND SLTrans = @SubcontractTransactionNumber 
                            AND SLItem = @SubcontractItemNumber 
                            AND SLCo = @Company 
                            AND Mth = @BatchMonth";

            // ExecuteScalar<int?> yields null when no row matches.
            ValidKeyId = connection.ExecuteScalar<int?>(query, new { SubcontractNumber, SubcontractTransactionNumber, SubcontractItemNumber, Company, BatchMonth });
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId)
        {
            // Every row in this organization matching all five key fields but carrying a different
            // KeyId is flagged, and all flags are then saved in one call.
            foreach (var item in await context.SubcontractChangeOrderItems.Where(x => x.OrganizationId == organizationId && x.SubcontractTransactionNumber == SubcontractTransactionNumber && x.Company == Company && x.BatchMonth == BatchMonth &&  x.SubcontractItemNumber == SubcontractItemNumber && x.SubcontractNumber == SubcontractNumber && x.KeyId != ValidKeyId).ToArrayAsync())
            {
                item.Deleted = true;
            }
            await context.SaveChangesAsync();
        }
    }
}
