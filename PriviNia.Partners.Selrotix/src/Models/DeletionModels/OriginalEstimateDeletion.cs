/*
 * Builds a deletion record for an original-estimate row from an audit entry, keyed by company,
 * job, phase and cost type. ParseKeyString fills those four values. QueryForKeyId reads the
 * surviving KeyID from bJCCH and throws if parsing has not happened. MarkSdbRecordsDeleted then
 * flags the organization's matching OriginalEstimates rows whose KeyId differs, saving once at the
 * end.
 */
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.Models.DeletionModels
{
    public class OriginalEstimateDeletion : IDeletionRecord
    {
        public int? ValidKeyId { get; set; }
        public int? Company { get; set; }
        public string JobNumber { get; set; }
        public string PhaseCode { get; set; }
        public int? CostType { get; set; }

        public void ParseKeyString(AuditHistory auditHistoryRecord)
        {
            Company = auditHistoryRecord.Company;
            var stringSet = auditHistoryRecord.KeyString.Split(':');
            var jobNumber = stringSet[2].Remove(stringSet[2].Length - 6, 6).Remove(0, 1);
            // The fourth segment loses its last nine characters and its first one, the same
            // pattern the job segment above follows with six.
            var phaseCode = stringSet[3].Remove(stringSet[3].Length - 9, 9).Remove(0, 1);
            var costType = 0;
            // A cost type that does not parse as an integer becomes 0, so CostType is never null
            // after parsing and the null check in QueryForKeyId only catches a record that was
            // never parsed.
            int.TryParse(stringSet[4].Remove(0, 1), out costType);
            CostType = costType;
            JobNumber = jobNumber;
            PhaseCode = phaseCode;
        }

        public void QueryForKeyId(SqlConnection connection)
        {
            if (string.IsNullOrEmpty(PhaseCode) || !Company.HasValue || this.CostType == null || string.IsNullOrEmpty(JobNumber))
            {
                throw new System.Exception("You must parse the KeyString before querying for a KeyId");
            }
            var qKeyId =
                "SELECT KeyID FROM bJCCH WHERE Phase = @PhaseCode AND JCCo = @Company AND Job = @JobNumber AND CostType = @CostType";
            ValidKeyId = connection.ExecuteScalar<int?>(qKeyId, new { PhaseCode, Company, JobNumber, CostType });
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId)
        {
            foreach (var record in await context.OriginalEstimates.Where(x =>
                x.OrganizationId == organizationId &&
                x.PhaseCode == this.PhaseCode &&
                x.Company == this.Company &&
                x.JobCode == this.JobNumber &&
                x.CostTypeCode == this.CostType &&
                x.KeyId != this.ValidKeyId).ToArrayAsync())
            {
                record.Deleted = true;
            }
            await context.SaveChangesAsync();
        }
    }
}
