/*
 * Turns one audit-history entry for a removed job phase into a deletion record. ParseKeyString
 * pulls company, job and phase from the key string. QueryForKeyId reads the KeyID still present in
 * bJCJP for them. MarkSdbRecordsDeleted then flags the organization's JobPhase rows that have that
 * job phase but a different KeyId, and saves. Each step reads what the previous one set, so they
 * must run in this order.
 */
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.Models.DeletionModels
{
    public class JobPhaseDeletion : IDeletionRecord
    {
        public int? ValidKeyId { get; set; }
        public int? Company { get; set; }
        public string JobNumber { get; set; }
        public string PhaseCode { get; set; }

        public void ParseKeyString(AuditHistory auditHistoryRecord)
        {
            Company = auditHistoryRecord.Company;
            var stringSet = auditHistoryRecord.KeyString.Split(':');
            // Drops the last six characters and then the first one of the third colon-separated
            // segment; a 10-character segment keeps the 3 characters at positions 1 to 3.
            var jobNumber = stringSet[2].Remove(stringSet[2].Length - 6, 6).Remove(0, 1);
            var phaseCode = stringSet[3].Remove(0, 1);
            
            PhaseCode = phaseCode;
            JobNumber = jobNumber;

        }

        public void QueryForKeyId(SqlConnection connection)
        {
            if (string.IsNullOrEmpty(JobNumber) || !Company.HasValue)
            {
                throw new System.Exception("You must parse the KeyString before querying for a KeyId");
            }
            var qKeyId =
                "SELECT KeyID FROM bJCJP WHERE Job = @JobNumber AND JCCo = @Company AND Phase = @PhaseCode";
            ValidKeyId = connection.ExecuteScalar<int?>(qKeyId, new { JobNumber, Company, PhaseCode });
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId)
        {
            foreach (var record in await context.JobPhase.Where(x =>
                x.OrganizationId == organizationId &&
                x.PhaseCode == this.PhaseCode &&
                x.JCCo == this.Company &&
                x.JobCode == this.JobNumber &&
                x.KeyId != this.ValidKeyId).ToArrayAsync())

            {
                record.Deleted = true;
            }
            await context.SaveChangesAsync();
        }
    }
}
