/*
 * Builds a deletion record for a phase master entry from an audit entry, keyed by phase group and
 * phase rather than by company. ParseKeyString splits the key string on '/'. QueryForKeyId fetches
 * the KeyID still in bJCPM. MarkSdbRecordsDeleted flags the organization's Phase rows with that
 * group and code but another KeyId.
 */
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json;

namespace PriviNia.Partners.Selrotix.Models.DeletionModels
{
    public class PhaseDeletion : IDeletionRecord
    {
        public int? PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int? ValidKeyId { get; set; }
        public int? Company { get; set; }
        
        public void ParseKeyString(AuditHistory auditHistoryRecord)
        {
            Company = auditHistoryRecord.Company;
            var stringSet = auditHistoryRecord.KeyString.Split('/');
            // Skips a fixed 17-character prefix of the first segment and 6 characters of the
            // second; a segment shorter than that makes Remove throw.
            var phaseGroup = stringSet[0].Remove(0, 17);
            var phase = stringSet[1].Remove(0, 6);

            var phaseGroupInt = 0;
            // A non-numeric group yields 0, so PhaseGroup is set after every parse and only an
            // empty Phase trips the guard in QueryForKeyId.
            int.TryParse(phaseGroup, out phaseGroupInt);
            PhaseGroup = phaseGroupInt;
            Phase = phase.Replace("'", "");
        }

        public void QueryForKeyId(SqlConnection connection)
        {
            if (string.IsNullOrEmpty(Phase) || PhaseGroup == null)
            {
                throw new System.Exception("You must parse the KeyString before querying for a KeyId");
            }
            var qKeyId =
                "SELECT KeyID FROM bJCPM WHERE Phase = @Phase AND PhaseGroup = @PhaseGroup";
            // Company is not part of this lookup; only phase and phase group select the row.
            ValidKeyId = connection.ExecuteScalar<int?>(qKeyId, new { Phase, PhaseGroup });
        }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public async Task MarkSdbRecordsDeleted(ViewpointContext context, int organizationId)
        {
            foreach (var record in await context.Phase.Where(x =>
                x.OrganizationId == organizationId &&
                x.PhaseCode == this.Phase &&
                x.Group == this.PhaseGroup &&
                x.KeyId != this.ValidKeyId).ToArrayAsync())
            {
                record.Deleted = true;
            }
            await context.SaveChangesAsync();
        }
    }
}
