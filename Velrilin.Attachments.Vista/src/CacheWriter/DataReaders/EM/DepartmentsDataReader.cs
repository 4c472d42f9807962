/*
 * Reads EM department rows from bEMDM and yields each one as a JObject. GetViewpointObjects gets
 * its query from GetSqlString and binds the configured company list and _keyId. Because _keyId is
 * readonly and set in no constructor, it is null, so the company-filtered, KeyID-ordered query
 * runs.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.EM;
using Velrilin.Attachments.Vista.ConfigModels;
using Autofac;
using PriviNia.Core;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Data.SqlClient;

//***Requirements***
//Naming class convention {TableName}DataReader
//Value to be pulled in memory from Viewpoint DB {DataObjectCacheEndpoint}
//Array of properties to be used for Where conditions when posting {UniqueProperties}

//***FYI***
//this code runs in parallel. don't create cross dependency

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.EM
{
    public class DepartmentsDataReader : ViewpointDataReaderBase
    {
        public DepartmentsDataReader(ViewpointSystemConfig systemConfig,
                                                IOrganizationContext organizationContext,
                                                ILogger logger,
                                                IHttpClientFactory httpClientFactory,
                                                ILifetimeScope autofac)
                                            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }

        protected override string DataObjectCacheEndpoint => "Viewpoint/em/1/departments";

        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Readonly, with no initializer and no constructor assignment, so it is always null.
        /// </summary>
        private readonly int? _keyId;

        protected override bool AuditCheck()
        {//there is currently no audit functionality
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {//there is currently no audit functionality
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection opens only when enumeration starts and is disposed when it finishes
            // or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                // Companies and KeyID are both supplied whichever query is chosen, and the company
                // query does not refer to the null KeyID. Rows stream unbuffered, holding the
                // connection until enumeration ends.
                var data = conn.QueryUnbuffered<Departments>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId });
                foreach (var item in data)
                {
                    yield return JObject.FromObject(item);
                }
            }
        }

        public static string GetSqlString(int? keyid = null)
        {
            if (keyid == null)
            {
                return SqlString + " WHERE EMCo IN @Companies\r\n                                    ORDER BY KeyID";
            }
            return SqlString + " Where KeyID = @KeyID\r\n                                    ORDER BY KeyID";
        }

        /// <summary>
        /// Columns are aliased without brackets to the names Dapper maps onto Departments, for
        /// example GLCo as GlCo and KeyID as KeyId. The trailing space lets GetSqlString append its
        /// clause.
        /// </summary>
        public static string SqlString => "SELECT [EMCo] EmCo\r\n                                              ,[Department] Department\r\n                                              ,[Description] Description\r\n                                              ,[Reviewer] Reviewer\r\n                                              ,[GLCo] GlCo\r\n                                              ,[DepreciationAcct] DepreciationAcct\r\n                                              ,[Notes] Notes\r\n                                              ,[LaborFixedRateAcct] LaborFixedRateAcct\r\n                                              ,[UniqueAttchID] UniqueAttchId\r\n                                              ,[PurchReviewer] PurchReviewer\r\n                                              ,[KeyID] KeyId\r\n                                              ,[ReviewerGroup] ReviewerGroup\r\n                                          FROM [bEMDM] WITH (NOLOCK) ";
    }
}
