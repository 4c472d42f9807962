/*
 * Maps a row of the JCJP job phase query into a JobPhase record, with QueryString and the DataRow
 * constructor sharing column names. Records are scoped by PhaseGroup, which fills Company and is
 * also what the optional WHERE filters on. JCCo and the Job column identify the owning job by
 * code; Job and Job_Id are not set here.
 */
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.ComponentModel.DataAnnotations.Schema;
using SqlHelper;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class JobPhase : ViewpointRecordBase
    {
        #region public properties
        public string PhaseCode { get; set; }
        public string ContractCode { get; set; }
        public string ContractItemCode { get; set; }

        [ForeignKey("Job_Id")]
        public Job Job { get; set; }
        public int? Job_Id { get; set; }
        public string JobCode { get; set; }
        public int JCCo { get; set; }
        public string Description { get; set; }
        public decimal ProjectedMinimumPercentage { get; set; }
        public string InsuranceCode { get; set; }
        public bool IsActive { get; set; }
        public string JobPhaseNotes { get; set; }
        #endregion

        #region constructors
        public JobPhase() : base()
        {
        }

        public JobPhase(DataRow dr, int organizationId) : this()
        {
            OrganizationId = organizationId;
            // Company holds the phase group, not the job company; the job company goes to JCCo.
            Company = DBConv.FromDBTinyInt(dr["PhaseGroup"]);
            JCCo = DBConv.FromDBTinyInt(dr[nameof(JCCo)]);
            JobCode = DBConv.FromDBString(dr[nameof(Job)]);
            // nameof(Phase) names the Phase class in this namespace and yields "Phase", the phase
            // code column.
            PhaseCode = DBConv.FromDBString(dr[nameof(Phase)]);
            ContractCode = DBConv.FromDBString(dr["Contract"]);
            ContractItemCode = DBConv.FromDBString(dr["Item"]);
            Description = DBConv.FromDBString(dr[nameof(Description)]) ?? "";
            ProjectedMinimumPercentage = DBConv.FromDBNumeric(dr["ProjMinPct"]);
            InsuranceCode = DBConv.FromDBString(dr["InsCode"]);
            // Only an exact "Y" makes the phase active; "N", a lowercase value or a null result
            // all give false.
            var isActiveChar = DBConv.FromDBChar(dr["ActiveYN"]);
            IsActive = isActiveChar == "Y";
            JobPhaseNotes = DBConv.FromDBString(dr["Notes"]);
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
        }
        #endregion

        #region Queries
        public static string QueryString(bool includeWhereClause = true)
        {
            var query = $@"SELECT PhaseGroup, JCCo, Job, Phase, Description, Contract, Item
, ProjMinPct, InsCode, ActiveYN, Notes, KeyID FROM JCJP ";

            // The doubled braces leave a literal {0} after PhaseGroup, which the caller replaces
            // with both operator and value.
            if (includeWhereClause) return $@"{query} WHERE PhaseGroup {{0}}";
            return query;
        }
        #endregion
    }
}
