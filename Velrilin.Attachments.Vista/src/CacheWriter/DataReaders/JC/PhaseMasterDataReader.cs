/*
 * Reads phase master rows and their cost types from bJCPM and bJCPC in one two-statement batch,
 * and yields each phase as a JSON object carrying its cost types. GetSqlString builds the batch.
 * GetViewpointObjects reads the two result sets in order, groups the cost types by their phase's
 * KeyID and attaches the matching group to each phase. Both statements are limited to the phase
 * groups in the supplied configuration.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using PhaseMaster = Velrilin.Attachments.Vista.CacheWriter.Models.JC.PhaseMaster;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{
    /// <summary>
    /// Pulls the Cost Item Master along with its Cost Types from Viewpoint+.
    /// </summary>
    public class PhaseMasterDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/phasemaster";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        public PhaseMasterDataReader(ViewpointSystemConfig systemConfig,
                                     IOrganizationContext organizationContext,
                                     ILogger logger,
                                     IHttpClientFactory httpClientFactory,
                                     ILifetimeScope autofac)
                          : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = this.GetOpenConnection())
            using (var multi = conn.QueryMultiple(GetSqlString(_keyId), new { companyConfigSquashed.PhaseGroups, KeyId = _keyId }))
            {
                // Result sets must be read in batch order, and buffering the first with true lets
                // the reader move on to the second. GroupBy yields distinct keys, so
                // SingleOrDefault finds at most one group and never throws on duplicates.
                IEnumerable<PhaseMaster> phases = multi.Read<PhaseMaster>(true);
                IEnumerable<IGrouping<int, PhaseCostType>> phaseCostTypes = multi.Read<PhaseCostType>(true).GroupBy(x => x.PhaseKeyId);
                foreach (PhaseMaster phase in phases)
                {
                    // A phase with no cost types gets null, not an empty group. Example: cost
                    // types with phase keys 10, 10 and 12 form two groups; phase 10 receives two
                    // entries and phase 11 receives null.
                    phase.CostTypes = phaseCostTypes.SingleOrDefault(x => x.Key == phase.KeyId);
                    yield return JObject.FromObject(phase);
                }
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            return SqlString + $@" 
                WHERE PhaseGroup IN @PhaseGroups
                {(keyId.HasValue ? "AND KeyID = @KeyID" : string.Empty)}

                {CostTypeSqlString}
                ;";
        }

        public static string SqlString
        {
            get
            {
                return $@"SELECT PhaseGroup [{nameof(Models.JC.PhaseMaster.PhaseGroup)}],
                                                    RTRIM(Phase) [{nameof(Models.JC.PhaseMaster.PhaseCode)}],
                                                    Description [{nameof(Models.JC.PhaseMaster.Description)}],
                                                    ProjMinPct [{nameof(Models.JC.PhaseMaster.ProjectedMinimumPercentage)}],
                                                    Notes [{nameof(Models.JC.PhaseMaster.Notes)}],
                                                    KeyID [{nameof(Models.JC.PhaseMaster.KeyId)}] FROM bJCPM  WITH (NOLOCK) ";
            }
        }

        /// <summary>
        /// nameof also supplies the source column names here, such as pct.[CostType], so renaming
        /// those model properties changes which bJCPC columns are read. The join to bJCPM on group
        /// and raw Phase supplies the phase KeyID used for grouping. The inner joins to bJCCT and
        /// bHQUM drop any cost type that lacks a matching cost type or unit of measure row.
        /// </summary>
        public static string CostTypeSqlString
        {
            get
            {
                return $@"SELECT pct.[{nameof(PhaseCostType.CostType)}] [{nameof(PhaseCostType.CostType)}],
                                                            pct.[{nameof(PhaseCostType.BillFlag)}] [{nameof(PhaseCostType.BillFlag)}],                           
                                                            pct.[UM] [{nameof(PhaseCostType.UnitOfMeasureAbbrev)}],
                                                            pct.[{nameof(PhaseCostType.ItemUnitFlag)}] [{nameof(PhaseCostType.ItemUnitFlag)}],
                                                            pct.[{nameof(PhaseCostType.PhaseUnitFlag)}] [{nameof(PhaseCostType.PhaseUnitFlag)}],
                                                            p.[KeyID] [{nameof(PhaseCostType.PhaseKeyId)}]
                                                     FROM [bJCPC] pct WITH (NOLOCK)
                                                            INNER JOIN bJCPM p WITH (NOLOCK) on p.PhaseGroup = pct.PhaseGroup AND p.Phase = pct.Phase
                                                            INNER JOIN bJCCT ct WITH (NOLOCK) on ct.PhaseGroup = pct.PhaseGroup AND ct.CostType = pct.CostType 
                                                            INNER JOIN bHQUM uom WITH (NOLOCK) on uom.UM = pct.UM
                                                    WHERE pct.PhaseGroup IN @PhaseGroups;";
            }
        }
    }
}
