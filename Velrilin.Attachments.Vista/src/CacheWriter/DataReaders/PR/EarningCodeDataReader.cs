/*
 * Streams payroll earning code rows from the Viewpoint table bPREC, limited to the configured
 * companies, as JSON objects that the base reader stores under the earningcode endpoint.
 * AuditCheck is false here, so the base GetData first resolves the company scope from HQCO. It
 * then enumerates GetViewpointObjects and keeps only records whose KeyID entry differs from the
 * cached copy, unless a change detector provider is registered. GetSqlString is public and static,
 * so the same query text is available without an instance.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using Newtonsoft.Json.Linq;
using GnetLogger;
using PriviNia.Core;
using System.Net.Http;
using Autofac;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter.Models.PR;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR
{
    public class EarningCodeDataReader : ViewpointDataReaderBase
    {
        private int? _keyId;
        public EarningCodeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/earningcode";
        /// <summary>
        /// Passed to the base cache filter as the record identity, and also returned by
        /// ProvideUniquePropertiesAsync.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        /// <summary>
        /// Because this returns false, the base reader never calls the audit override, which only
        /// throws NotSupportedException.
        /// </summary>
        protected override bool AuditCheck()
        {
            return false;
        }

        public static string GetSqlString(int? keyId = default)
        {
            return SqlString + @" 
                WHERE PRCo IN @PRCo
                " + (!keyId.HasValue ? string.Empty : "AND KeyID = @KeyID") + @"
                ORDER BY KeyID;";
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Nothing touches the database until enumeration starts. The using block then keeps the
        /// connection open while the unbuffered reader yields rows, and closes it when the loop
        /// finishes or when the consumer stops early and disposes the enumerator.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Dapper's list expansion turns the Companies array into the @PRCo list. Each
                // EarningCode row is materialized one at a time instead of being loaded into a
                // list first.
                var results = conn.QueryUnbuffered<EarningCode>(GetSqlString(_keyId), new
                {
                    PRCo = companyConfigSquashed.Companies,
                    _keyId
                });
                foreach (var result in results)
                {
                    // JObject.FromObject serializes the typed row, so the base class can filter it
                    // and return it as JSON.
                    yield return JObject.FromObject(result);
                }
            }
        }

        /// <summary>
        /// Each alias matches the EarningCode property that Dapper fills, and the mapping is by
        /// name, so renaming an alias without renaming the property leaves that value at its
        /// default. NOLOCK avoids waiting on writers but can return uncommitted changes.
        /// </summary>
        private static string SqlString => @"SELECT [PRCo] PRCo,
                                                     [EarnCode] EarnCode,
                                                     [Description] Description,
                                                     [Method] Method,
                                                     [Factor] Factor,
                                                     [SubjToAddOns] SubjToAddOns,
                                                     [CertRpt] CertRpt,
                                                     [TrueEarns] TrueEarns,
                                                     [OTCalcs] OTCalcs,
                                                     [EarnType] EarnType,
                                                     [JCCostType] JCCostType,
                                                     [Notes] Notes,
                                                     [StandardLimit] StandardLimit,
                                                     [UniqueAttchID] UniqueAttchId,
                                                     [SubjToAutoEarns] SubjToAutoEarns,
                                                     [LimitType] LimitType,
                                                     [AutoAP] AutoAP,
                                                     [VendorGroup] VendorGroup,
                                                     [Vendor] Vendor,
                                                     [TransByEmployee] TransByEmployee,
                                                     [PayType] PayType,
                                                     [Frequency] Frequency,
                                                     [GLCo] GLCo,
                                                     [GLAcct] GLAcct,
                                                     [IncldLiabDist] IncldLiabDist,
                                                     [IncldSalaryDist] IncldSalaryDist,
                                                     [KeyID] KeyID,
                                                     [Routine] Routine,
                                                     [IncldRemoteTC] IncldRemoteTC,
                                                     [ATOCategory] ATOCategory,
                                                     [InsurableEarningsYN] InsurableEarningsYN,
                                                     [InsurableHoursYN] InsurableHoursYN,
                                                     [ROESeparationYN] ROESeparationYN,
                                                     [ROECategory] ROECategory,
                                                     [OtherMonies] OtherMonies,
                                                     [ROESpecialYN] ROESpecialYN,
                                                     [ROEType] ROEType,
                                                     [ROEPeriod] ROEPeriod,
                                                     [ACATrackHrsYN] ACATrackHrsYN                                       
                                            FROM bPREC WITH (NOLOCK) ";
    }
}
