/*
 * Streams JC department rows from bJCDM for the configured companies as JSON objects. GetSqlString
 * adds the company filter, plus a KeyID match when a key is given, to the shared SELECT.
 * GetViewpointObjects runs the result unbuffered over a connection from the base class and yields
 * one JObject per DepartmentMaster row.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{   
    public class JcDepartmentDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/department";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        protected override bool AuditCheck() => false;

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var conn = GetOpenConnection();
            // The Companies list expands into the IN clause, and KeyID is read only when the key
            // clause is present.
            var reader = conn.QueryUnbuffered<DepartmentMaster>(GetSqlString(_keyId), new{Companies = companyConfigSquashed.Companies, KeyID = _keyId});
            foreach (var job in reader)
            {
                yield return JObject.FromObject(job);
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            return string.Concat(SqlString,@" 
                WHERE JCCo IN @Companies
                ", keyId != null ? "AND KeyID = @KeyID" : string.Empty, @"
                ORDER BY KeyID;");
        }

        #region List Builder

        /// <summary>
        /// The columns are unqualified and bracketed because the FROM names a single table with no
        /// alias. Aliases such as GlCo must match DepartmentMaster properties.
        /// </summary>
        private static string SqlString => @"SELECT [JCCo] JcCo,
                                                     [Department] Department,
                                                     [Description] Description,
                                                     [GLCo] GlCo,
                                                     [OpenRevAcct] OpenRevAcct,
                                                     [ClosedRevAcct] ClosedRevAcct,
                                                     [Notes] Notes,
                                                     [UniqueAttchID] UniqueAttchId,
                                                     [KeyID] KeyId
                                            FROM bJCDM WITH (NOLOCK) ";

        #endregion

        public JcDepartmentDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

    }
}
