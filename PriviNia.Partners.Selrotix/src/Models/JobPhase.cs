using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>This class provides methods and properties expected in all service related classes.</summary>
    public class JobPhase : ViewpointBaseWithGroup
    {
        /// <summary>
        /// [Phase code from bJCJP] data will be loaded in this field.
        /// </summary>
        [UniqueNaturalKeyIdentifier(true)]
        public string PhaseCode { get; set; }
        /// <summary>
        /// [Phase code from bJCJP] data will be loaded in this field.
        /// </summary>
        [ViewpointTrimCode(nameof(PhaseCode))] public string CleanPhaseCode { get; set; }

        /// <summary>
        /// [Contract from bJCJP] data will be loaded in this field.
        /// </summary>
        public string ContractCode { get; set; }

        /// <summary>
        /// [Contract from bJCJP] data will be loaded in this field.
        /// </summary>
        [ViewpointTrimCode(nameof(ContractCode))] public string CleanContractCode { get; set; }

        /// <summary>
        /// [Item from bJCJP] data will be loaded in this field.
        /// </summary>
        public string ContractItemCode { get; set; }

        /// <summary>
        /// [Item from bJCJP] data will be loaded in this field.
        /// </summary>
        [ViewpointTrimCode(nameof(ContractItemCode))] public string CleanContractItemCode { get; set; }
        /// <summary>
        /// Job code of job from bJCJM] data will be loaded in this field.
        /// </summary>
        public string JobCode { get; set; }
        /// <summary>
        /// Job code of job from bJCJM] data will be loaded in this field.
        /// </summary>
        [ViewpointTrimCode(nameof(JobCode))] public string CleanJobCode { get; set; }
        /// <summary>
        /// [JCCo from bJCJP] data will be loaded in this field.
        /// </summary>
        public int JCCo { get; set; }
        /// <summary>
        /// [Description from bJCJP] data will be loaded in this field.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// [ProjMinPct from bJCJP] data will be loaded in this field.
        /// </summary>
        public decimal ProjectedMinimumPercentage { get; set; }

        /// <summary>
        /// [InsCode from bJCJP] data will be loaded in this field.
        /// </summary>
        public string InsuranceCode { get; set; }

        /// <summary>
        /// [ActiveYN from bJCJP] data will be loaded in this field.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// [Notes from bJCJP] data will be loaded in this field.
        /// </summary>
        public string JobPhaseNotes { get; set; }
        /// <summary>
        /// [Job from bJCJP] from bJCJM] data will be loaded in this field.
        /// Will hold the KeyId for the related Job used for pivoting on create
        /// </summary>
        [NotMapped][ViewpointWeakForeignEntity(typeof(Job))] public int? JobKeyId { get; set; }

        /// <summary>
        /// Maps the relationship on the SDB side
        /// </summary>
        [UniqueNaturalKeyIdentifier] public int? Job_ServiceDbId { get; set; }
        /// <summary>
        /// Maps the relationship on the SDB side
        /// </summary>
        [ForeignKey(nameof(Job_ServiceDbId))] public virtual Job Job { get; set; }

        /// <summary>
        /// Service-side contract link; the query below never sets it.
        /// </summary>
        public int? Contract_ServiceDbId { get; set; }
        /// <summary>
        /// The navigation property is named MasterContract while its key is named
        /// Contract_ServiceDbId.
        /// </summary>
        [ForeignKey(nameof(Contract_ServiceDbId))] public virtual MasterContract MasterContract { get; set; }





        /// <summary>
        /// Maps the relationship on the SDB side
        /// </summary>
        [ForeignKey(nameof(PhaseSdbId))] public virtual Phase Phase { get; set; }

        /// <summary>
        /// Foreign key for Phase; JobPhase.SqlQuery loads only PhaseKeyId, so this value is
        /// resolved later.
        /// </summary>
        public int? PhaseSdbId { get; set; }

        /// <summary>
        /// [NotMapped KeyId for the related Viewpoint Phase] used for pivoting in all other entities
        /// </summary>
        [NotMapped][ViewpointWeakForeignEntity(typeof(Phase))] public int? PhaseKeyId { get; set; }

        /// <summary>
        /// Original estimates for this job phase; the query below never fills this collection.
        /// </summary>
        public virtual ICollection<JcOriginalEstimate> JcOriginalEstimates { get; set; }

        public static string SqlQuery(bool addJobParameter = false, IEnumerable<(int JcCo, string JobCode)> jobCodes = null)
        {
            // The INNER JOIN with JobStatus != 0 drops phases whose job has status 0 or has no
            // matching job. Pair values are written straight into the SQL, with job codes escaped
            // by doubling quotes: O'Neil becomes 'O''Neil'. If addJobParameter is true, jobCodes
            // must be non-null, because Select is called on it; an empty list produces "AND  ()",
            // which is invalid SQL.
            return $@"SELECT 
s.PhaseGroup [Group],
s.JCCo [JCCo],
s.Job [JobCode],
s.Phase [PhaseCode],
s.Contract [ContractCode],
s.Item [ContractItemCode],
s.Description [Description],
s.ProjMinPct [ProjectedMinimumPercentage],
s.InsCode [InsuranceCode],
CASE WHEN s.ActiveYN = 'Y' THEN 1 ELSE 0 END [IsActive],
s.Notes [JobPhaseNotes],
s.KeyID [KeyId],
j.KeyID [JobKeyId],
p.KeyID [PhaseKeyId]
FROM bJCJP s (NOLOCK)
INNER JOIN bJCJM j (NOLOCK) on j.Job = s.Job AND j.JCCo = s.JCCo AND j.JobStatus != 0
LEFT JOIN bJCPM p (NOLOCK) on p.PhaseGroup = s.PhaseGroup AND p.Phase = s.Phase
WHERE s.PhaseGroup IN @PhaseGroups AND {(addJobParameter ? $" ({string.Join(" OR ", jobCodes.Select(x => $" (s.JCCo = {x.JcCo} AND s.Job = '{x.JobCode?.Replace("'", "''")}')"))})" : " s.JCCo IN @Companies ")}";


        }
    }
}
