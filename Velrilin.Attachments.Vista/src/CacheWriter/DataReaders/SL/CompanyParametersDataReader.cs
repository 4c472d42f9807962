/*
 * Reads subcontract company parameter rows from bSLCO for all configured companies in a single
 * query and yields each as a JToken. GetSqlString builds the SELECT on the same open connection,
 * probing the schema first so one optional column comes back even where the table lacks it.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.SL;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data.SqlClient;
using System.Net.Http;
using PriviNia.Core;
using PriviNia.Core.ApiClient;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    public class CompanyParametersDataReader : ViewpointDataReaderBase
    {
        protected override string DataObjectCacheEndpoint => "Viewpoint/sl/1/company_parameters";

        protected override IEnumerable<string> UniqueProperties
        {
            get { return new[] { "KeyID" }; }
        }

        public CompanyParametersDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
            ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// One connection serves both the schema probe inside GetSqlString and the main query, with
        /// null passed as the transaction. Dapper expands Companies into the IN list.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

            using (var conn = GetOpenConnection())
            {
                var companyParameters = conn.Query<CompanyParameter>(GetSqlString(conn, null), new { Companies = companyConfigSquashed.Companies });
                foreach (var comp in companyParameters)
                {
                    yield return JToken.FromObject(comp);
                }
            }
        }

        /// <summary>
        /// The interpolation calls IsColumnExists each time the string is built. When it returns
        /// true, EnforcePhaseCTestLimit is selected. Otherwise a null literal with the same alias
        /// is emitted, so the row shape and Dapper's mapping stay the same on databases with and
        /// without the column.
        /// </summary>
        public static string GetSqlString(SqlConnection conn, SqlTransaction trans)
        {

            return $@"
    SELECT [SLCo] [SLCo],
        [CmtdDetailToJC] [CmtdDetailToJC],
        [AuditCoParams] [AuditCoParams],
        [AuditSLs] [AuditSLs],
        [Notes] [Notes],
        [UniqueAttchID] [UniqueAttchID],
        [AuditSLCompliance] [AuditSLCompliance],
        [KeyID] [KeyID],
        [AttachBatchReportsYN] [AttachBatchReportsYN],
        [EnforceSLCatchup] [EnforceSLCatchup],
        [AllowExceededClaimEntryYN] [AllowExceededClaimEntryYN], 
        {(IsColumnExists("bSLCO", "EnforcePhaseCTestLimit", conn, trans) ? @"
        [EnforcePhaseCTestLimit] [EnforcePhaseCTestLimit] " : @"
        null [EnforcePhaseCTestLimit] ")}
    FROM [bSLCO] WITH (NOLOCK) 
    WHERE SLCo IN @Companies ";
        }
    }
}
