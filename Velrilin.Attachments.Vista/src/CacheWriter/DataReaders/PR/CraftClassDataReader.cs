/*
 * Reads payroll craft and class rows from the Viewpoint table bPRCC for the configured companies
 * and hands each row to the base reader as a JSON object stored under the craftmaster endpoint.
 * The base GetData resolves the company scope, calls GetViewpointObjects and then filters the rows
 * against a per-organization cache keyed by KeyID. AuditCheck returns false, so the audit path is
 * never taken and every run reads the full company scope.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using GnetLogger;
using PriviNia.Core;
using Autofac;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter.Models.PR;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR
{
    public class CraftClassDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;
        public CraftClassDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/craftmaster";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Returning false makes GetData build the company scope from HQCO rather than call
        /// FindChangedRecordParametersViaAudit, so the throwing override below is not reached.
        /// </summary>
        protected override bool AuditCheck()
        {
            return false;
        }
        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// This is an iterator, so the connection opens only when the caller starts enumerating.
        /// Rows stream from the unbuffered query, and the connection is disposed when enumeration
        /// ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Dapper expands the Companies array into an IN list, so companies {1, 2} become
                // PRCo IN (@PRCo1, @PRCo2), and an empty array matches no rows.
                var results = conn.QueryUnbuffered<CraftClass>(GetSqlString(_keyId), new
                {
                    PRCo = companyConfigSquashed.Companies,
                    _keyId
                });
                foreach (var result in results)
                {
                    yield return JObject.FromObject(result);
                }
            }
        }

        public static string GetSqlString(int? keyId = default)
        {
            return SqlString + @" 
                WHERE PRCo IN @PRCo
                "+(!keyId.HasValue?string.Empty:"AND KeyID = @KeyID")+ @"
                ORDER BY KeyID;";
        }

        /// <summary>
        /// The aliases give each column the name Dapper matches to a CraftClass property. NOLOCK
        /// reads without taking shared locks, so rows from uncommitted transactions can appear.
        /// </summary>
        private static string SqlString => @"SELECT [PRCo] [PrCo],
                                                     [Craft] [Craft],
                                                     [Class] [Class],
                                                     [Description] [Description],
                                                     [EEOClass] [EeoClass],
                                                     [OldCapLimit] [OldCapLimit],
                                                     [NewCapLimit] [NewCapLimit],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [WghtAvgOT] [WghtAvgOt],
                                                     [KeyID] [KeyId],
                                                     [SuperWeeklyMin] [SuperWeeklyMin],
                                                     [CalcMethod] [CalcMethod],
                                                     [OldBasicHourlyRate] [OldBasicHourlyRate],
                                                     [NewBasicHourlyRate] [NewBasicHourlyRate],
                                                     [OldFringeBenefitRate] [OldFringeBenefitRate],
                                                     [NewFringeBenefitRate] [NewFringeBenefitRate],
                                                     [WagePct] [WagePct]
                                                FROM [bPRCC] WITH (NOLOCK) ";
    }
}
