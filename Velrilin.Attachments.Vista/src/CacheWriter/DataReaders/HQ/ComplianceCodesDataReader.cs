/*
 * Reads compliance code rows from bHQCP and yields each one as a JSON token for the compliance
 * codes cache endpoint. GetSqlString picks between a single-key lookup and a full read ordered by
 * KeyID. GetViewpointObjects runs that text on an open connection and converts rows one at a time
 * as the caller enumerates.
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
    /// Pulls Compliance Codes
    /// </summary>
    public class ComplianceCodesDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Optional key for fetching one code; null reads the whole table.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/compliancecodes";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        public ComplianceCodesDataReader(ViewpointSystemConfig systemConfig,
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
            // The connection and the query both live inside the iterator, so nothing touches the
            // database until the first MoveNext. The connection is closed when the loop ends or
            // the enumerator is disposed.
            using (SqlConnection conn = this.GetOpenConnection())
            {
                IEnumerable<ComplianceCodes> complianceCodes = conn.QueryUnbuffered<Models.HQ.ComplianceCodes>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (ComplianceCodes complianceCode in complianceCodes)
                {
                    var table = JToken.FromObject(complianceCode);
                    yield return table;
                }
            }
        }

        /// <summary>
        /// nameof returns only the final identifier, so the fully qualified references still
        /// produce plain aliases such as CompCode and KeyId, matching the model's property names.
        /// </summary>
        private static string SqlString
        {
            get
            {
                return $@"SELECT [CompCode] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.CompCode)}],
                                                      [Description] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.Description)}],
                                                      [CompType] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.CompType)}],
                                                      [Verify] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.Verify)}],
                                                      [Notes] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.Notes)}],
                                                      [UniqueAttchID] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.UniqueAttchId)}],
                                                      [AllInvoiceYN] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.AllInvoiceYn)}],
                                                      [KeyID] [{nameof(Velrilin.Attachments.Vista.CacheWriter.Models.HQ.ComplianceCodes.KeyId)}]
                                                 FROM [bHQCP] WITH (NOLOCK) ";
            }
        }
    }
}
