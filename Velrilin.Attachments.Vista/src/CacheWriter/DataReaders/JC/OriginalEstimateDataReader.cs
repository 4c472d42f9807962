/*
 * Reads original estimate rows from bJCCH and yields each as a JSON token for the original
 * estimates cache endpoint. GetSqlString appends a join to the job master plus a filter, so only
 * estimates whose job exists in bJCJM with a nonzero JobStatus are returned. GetViewpointObjects
 * binds the company list from the supplied configuration and the optional key, then runs the query
 * lazily on its own connection.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{
    /// <summary>
    /// Pulls the Original Estimates from Viewpoint+
    /// </summary>
    public class OriginalEstimateDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Optional estimate key; null reads all estimates for the configured companies.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/originalestimates";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        public OriginalEstimateDataReader(ViewpointSystemConfig systemConfig,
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
            {
                // Companies is bound as a list for the IN clause. A null companyConfigSquashed
                // throws on the first enumeration, after the connection is already open.
                IEnumerable<OriginalEstimate> originalEstimates = conn.QueryUnbuffered<OriginalEstimate>(GetSqlString(_keyId), new { companyConfigSquashed.Companies, KeyId = _keyId });
                foreach (OriginalEstimate originalEstimate in originalEstimates)
                    yield return JToken.FromObject(originalEstimate);
            }
        }

        internal static string GetSqlString(int? keyId = null)
        {
            if (!keyId.HasValue)
                return SqlString + @"
                        INNER JOIN bJCJM j WITH (NOLOCK) ON j.JCCo = oest.JCCo AND j.Job = oest.Job AND j.JobStatus != 0
                        WHERE oest.JCCo IN @Companies";

            return SqlString + @"
                    INNER JOIN bJCJM j WITH (NOLOCK) ON j.JCCo = oest.JCCo AND j.Job = oest.Job AND j.JobStatus != 0
                    WHERE oest.KeyID = @KeyID";
        }

        /// <summary>
        /// Aliases are written without brackets and come from nameof on the model, so renaming a
        /// property changes the column alias too. RTRIM strips trailing spaces from the phase code,
        /// so a padded value such as '1-100   ' comes back as '1-100'. The text stops after FROM
        /// and its hint, leaving the join and WHERE to GetSqlString.
        /// </summary>
        private static string SqlString
        {
            get
            {
                return $@"SELECT oest.JCCo {nameof(OriginalEstimate.JcCo)},
                                                     oest.Job {nameof(OriginalEstimate.Job)},
                                                     oest.PhaseGroup {nameof(OriginalEstimate.PhaseGroup)},
                                                     RTRIM(oest.Phase) {nameof(OriginalEstimate.Phase)},
                                                     oest.CostType {nameof(OriginalEstimate.CostType)},
                                                     oest.UM {nameof(OriginalEstimate.Um)},
                                                     oest.BillFlag {nameof(OriginalEstimate.BillFlag)},
                                                     oest.ItemUnitFlag {nameof(OriginalEstimate.ItemUnitFlag)},
                                                     oest.PhaseUnitFlag {nameof(OriginalEstimate.PhaseUnitFlag)},
                                                     oest.BuyOutYN {nameof(OriginalEstimate.BuyOutYn)},
                                                     oest.LastProjDate {nameof(OriginalEstimate.LastProjDate)},
                                                     oest.Plugged {nameof(OriginalEstimate.Plugged)},
                                                     oest.ActiveYN {nameof(OriginalEstimate.ActiveYn)},
                                                     oest.OrigHours {nameof(OriginalEstimate.OrigHours)},
                                                     oest.OrigUnits {nameof(OriginalEstimate.OrigUnits)},
                                                     oest.OrigCost {nameof(OriginalEstimate.OrigCost)},
                                                     oest.ProjNotes {nameof(OriginalEstimate.ProjNotes)},
                                                     oest.SourceStatus {nameof(OriginalEstimate.SourceStatus)},
                                                     oest.InterfaceDate {nameof(OriginalEstimate.InterfaceDate)},
                                                     oest.Notes {nameof(OriginalEstimate.Notes)},
                                                     oest.UniqueAttchID {nameof(OriginalEstimate.UniqueAttchId)},
                                                     oest.KeyID {nameof(OriginalEstimate.KeyId)}
                                            FROM [bJCCH] oest WITH (NOLOCK) ";
            }
        }
    }
}
