/*
 * Reads payroll department rows from bPRDP for the configured companies and yields each as a JSON
 * object for the department master cache endpoint. GetViewpointObjects runs the SQL from
 * GetSqlString on a connection from the base class and serializes every mapped Department.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PR;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR
{
    public class PrDepartmentDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Chooses the query form: null reads every department of the listed companies, and a value
        /// adds a KeyID match.
        /// </summary>
        private int? _keyId;

        public PrDepartmentDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/departmentmaster";
        protected override IEnumerable<string> UniqueProperties => new []{"KeyID"};
        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            if(keyId == null)
                return $@"{SqlString}
                    WHERE PRCo IN @Companies
                    ORDER BY KeyID;";

            return $@"{SqlString}
                    WHERE PRCo IN @Companies
                    AND KeyID = @KeyID";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Declared inside an iterator, so the connection is held until the caller stops
            // enumerating.
            using var conn = GetOpenConnection();
                // Dapper's Query buffers by default, so every department row is loaded before the
                // first one is yielded.
                var departments = conn.Query<Department>(GetSqlString(_keyId), new { companyConfigSquashed.Companies, KeyID = _keyId});

                foreach (var department in departments)
                {
                    // FromObject builds the JSON from the Department property names, and the
                    // JObject is returned as a JToken.
                    yield return JObject.FromObject(department);
                }
        }

        /// <summary>
        /// Columns are aliased to Department property names, such as JCFixedRateGLAcct to
        /// JcFixedRateGlAcct; the \r\n sequences only format the SQL.
        /// </summary>
        private static string SqlString => "SELECT [PRCo] PrCo,\r\n                                                     [PRDept] PrDept,\r\n                                                     [Description] Description,\r\n                                                     [GLCo] GlCo,\r\n                                                     [JCFixedRateGLAcct] JcFixedRateGlAcct,\r\n                                                     [EMFixedRateGLAcct] EmFixedRateGlAcct,\r\n                                                     [Notes] Notes,\r\n                                                     [SMFixedRateGLAcct] SmFixedRateGlAcct,\r\n                                                     [KeyID] KeyId\r\n                                              FROM bPRDP WITH (NOLOCK) ";
    }
}
