/*
 * Streams job phase rows from bJCJP, each carrying a list of its phase cost types from bJCCH, for
 * jobs whose status is in the configured list. For each company, GetViewpointObjects opens its own
 * connection and starts two unbuffered queries: phases ordered by KeyID and cost types ordered by
 * their phase's KeyID. It then walks both result sets together like a merge join, attaching the
 * matching cost types to each phase before yielding it as a JToken. Both queries must keep this
 * KeyID order, because the walk never looks back.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{   
    /// <summary>
    /// Settings for this reader. The base config type is extended with the job statuses whose
    /// phases are read.
    /// </summary>
    public class JobPhaseDataReaderConfig : CacheWriterObjectConfig
    {
        [TitleAttribute("Add JobStatus that should include Job Phases")]
        public int[] JobPhaseJobStatuses { get; set; }
    }
    public class JobPhaseDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Supplied through the constructor and read on every company pass for its status list.
        /// </summary>
        private readonly JobPhaseDataReaderConfig _jobPhaseConfig;
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/job_phase";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        protected override bool AuditCheck() => false;

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company gets its own query pair and connection, so phases are streamed company
            // by company.
            foreach (var company in companyConfigSquashed.Companies)
            {
                // Opened directly from SystemConfig.ConnectionString rather than through the base
                // helper. It is disposed at the end of each company's pass, or earlier if the
                // caller stops enumerating.
                using var conn = new SqlConnection(SystemConfig.ConnectionString);
                conn.Open();
                var jobPhaseCollection = conn.QueryUnbuffered<Velrilin.Attachments.Vista.CacheWriter.Models.JC.JobPhase>(GetSqlString(_keyId), 
                    new{PhaseGroups = companyConfigSquashed.PhaseGroups, JCCo = company, JobStatuses = _jobPhaseConfig.JobPhaseJobStatuses, KeyID = _keyId});
                // The same parameter object serves both queries, because the cost type SQL
                // switches on whether @KeyID is null.
                var phaseCostTypeCollection =conn.QueryUnbuffered<PhaseCostType>(CostTypeSqlString, 
                    new{PhaseGroups = companyConfigSquashed.PhaseGroups, JCCo = company, JobStatuses = _jobPhaseConfig.JobPhaseJobStatuses, KeyID = _keyId});

                using var jobPhasesEnumerator = jobPhaseCollection.GetEnumerator();
                using var phaseCostTypesEnumerator = phaseCostTypeCollection.GetEnumerator();

                // Both enumerators are moved to their first row up front. The loops below read
                // Current first and advance at the bottom.
                jobPhasesEnumerator.MoveNext();
                phaseCostTypesEnumerator.MoveNext();

                do
                {
                    var jobPhase = jobPhasesEnumerator.Current;
                    // A null Current, such as from an empty result, is skipped. In a do-while,
                    // continue jumps straight to the MoveNext check.
                    if (jobPhase == null) continue;

                    var costTypes = new List<PhaseCostType>();

                    // Starts from wherever the cost type enumerator was left, so rows already
                    // consumed are never revisited.
                    do
                    {
                        var costType = phaseCostTypesEnumerator.Current;
                        if (costType == null) continue;
                        
                        // Example with phases 10 and 12 and cost types for phase keys 10, 10, 11,
                        // 12. Phase 10 takes both 10s and breaks on 11, leaving the enumerator
                        // there. Phase 12 then skips 11, takes 12, and the loop ends when the rows
                        // run out.
                        if (costType.PhaseKeyId == jobPhase.KeyId)
                        {
                            costTypes.Add(costType);
                        }else if (costType.PhaseKeyId > jobPhase?.KeyId)
                        {
                            // Breaking here, before MoveNext, leaves this row as Current so the
                            // next phase examines it first.
                            break;
                        }
                    } while (phaseCostTypesEnumerator.MoveNext());

                    // A phase with no matching cost types gets an empty list rather than null.
                    jobPhase.CostTypes = costTypes;
                    var row = JToken.FromObject(jobPhase);
                    yield return row;
                } while (jobPhasesEnumerator.MoveNext());
            }
        }


        /// <summary>
        /// With no key, the SQL reads one company's phases in the configured phase groups and job
        /// statuses, ordered by s.KeyID. With a key, it reads only that phase, still excluding jobs
        /// with status 0 or names starting with "---". The keyed form has no company filter.
        /// </summary>
        public static string GetSqlString(int? keyId = null)
        {
            return keyId is null
                    ? string.Concat(SqlString,@"
                        INNER JOIN bJCJM j WITH (NOLOCK) on j.Job = s.Job AND j.JCCo = s.JCCo AND j.JobStatus != 0
                        WHERE s.JCCo = @JCCo AND s.PhaseGroup IN @PhaseGroups AND j.Job NOT LIKE '---%' AND j.JobStatus IN @JobStatuses
                        ORDER BY s.KeyID; ")
                    : string.Concat(SqlString,@"
                    INNER JOIN bJCJM j WITH (NOLOCK) on j.Job = s.Job AND j.JCCo = s.JCCo AND j.JobStatus != 0
                    WHERE s.KeyID = @KeyID AND j.Job NOT LIKE '---%';");
        }

        #region List Builder

        /// <summary>
        /// RTRIM removes the trailing spaces from Phase in the output. The "s" alias is referenced
        /// by the joins that GetSqlString appends.
        /// </summary>
        private static string SqlString => @"SELECT
                                                s.JCCo JcCo,
                                                s.Job Job,
                                                s.PhaseGroup PhaseGroup,
                                                RTRIM(s.Phase) Phase,
                                                s.Description Description,
                                                s.Contract Contract,
                                                s.Item Item,
                                                s.ProjMinPct ProjMinPct,
                                                s.ActiveYN ActiveYn,
                                                s.Notes Notes,
                                                s.UniqueAttchID UniqueAttchId,
                                                s.KeyID KeyId,
                                                s.InsCode InsCode
                                            FROM bJCJP s WITH (NOLOCK) ";

        public static string CostTypeSqlString => @"SELECT                                            
                                            pct.[CostType] [CostType],
                                            pct.[BillFlag] [BillFlag],                                                
                                            pct.[UM] [UnitOfMeasureAbbrev],
                                            pct.[ItemUnitFlag] [ItemUnitFlag],
                                            pct.[PhaseUnitFlag] [PhaseUnitFlag],
                                            pct.ActiveYN ActiveYn,
                                            p.[KeyID] [PhaseKeyId]
                                            FROM [bJCCH] pct WITH (NOLOCK) 
                                            INNER JOIN bJCJP p WITH (NOLOCK) on p.PhaseGroup = pct.PhaseGroup AND p.Phase = pct.Phase AND pct.Job=p.Job AND pct.JCCo=p.JCCo
                                            INNER JOIN bJCJM j WITH (NOLOCK) on j.Job = pct.Job AND j.JCCo =pct.JCCo AND j.JobStatus != 0
                                            WHERE 
                                              (
                                                @KeyID is null
                                                AND pct.JCCo = @JCCo 
                                                AND pct.PhaseGroup IN @PhaseGroups 
                                                AND pct.Job NOT LIKE '---%' 
                                                AND j.JobStatus IN @JobStatuses
                                              )
                                              OR (p.KeyID = @KeyID )
                                            ORDER BY p.[KeyID];";

        #endregion

        /// <summary>
        /// Takes the job phase config in addition to the dependencies it passes to the base class.
        /// </summary>
        public JobPhaseDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, JobPhaseDataReaderConfig jobPhaseConfig, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
            _jobPhaseConfig = jobPhaseConfig;
        }
    }
}
