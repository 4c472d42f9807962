/*
 * Reads compliance group rows from bHQCG and yields each as a JSON object for the compliance
 * groups cache endpoint. GetSqlString chooses between a keyed lookup and a full read sorted by
 * key. GetViewpointObjects runs that text lazily on its own connection.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    /// <summary>
    /// Pulls Compliance Codes Groups
    /// </summary>
    public class ComplianceGroupsReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Optional key for a single group; null means every row.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/compliancegroups";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        public ComplianceGroupsReader(ViewpointSystemConfig systemConfig,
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

        public static string GetSqlString(int? keyId = null)
        {
            if (keyId.HasValue)
                return SqlString + @"
                        WHERE KeyID = @KeyID";

            return SqlString + @"
                        ORDER BY KeyID;";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The query starts only when the caller first enumerates. The connection is disposed
            // once the loop completes or enumeration is abandoned.
            using (SqlConnection conn = this.GetOpenConnection())
            {
                IEnumerable<Models.HQ.ComplianceGroups> complianceGroups = conn.QueryUnbuffered<Models.HQ.ComplianceGroups>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (Models.HQ.ComplianceGroups complianceGroup in complianceGroups)
                    yield return JObject.FromObject(complianceGroup);
            }
        }

        /// <summary>
        /// Selects the five group columns, each aliased through nameof to the matching model
        /// property so Dapper maps them by name. Stops after the FROM so a suffix can follow.
        /// </summary>
        private static string SqlString
        {
            get
            {
                return $@"SELECT [CompGroup] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceGroups.CompGroup)}],
                                                      [Description] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceGroups.Description)}],
                                                      [Notes] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceGroups.Notes)}],
                                                      [UniqueAttchID] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceGroups.UniqueAttchId)}],
                                                      [KeyID] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceGroups.KeyId)}]
                                                 FROM [bHQCG] WITH (NOLOCK) ";
            }
        }
    }
}
