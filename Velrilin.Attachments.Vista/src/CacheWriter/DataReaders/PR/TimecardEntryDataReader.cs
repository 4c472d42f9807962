/*
 * Reads timecard entry rows from bPRTH and yields each as a JSON object for the timecardentry
 * cache endpoint. GetSqlString always filters by company and adds a KeyID condition only when a
 * key is given. GetViewpointObjects binds the company list as @PRCo and serializes each mapped
 * TimecardEntry.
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
    public class TimecardEntryDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Chooses whether GetSqlString adds the KeyID condition; null reads every entry of the
        /// listed companies.
        /// </summary>
        private int? _keyId;

        public static string GetSqlString(int? keyId = null)
        {
            return $@"{SqlString} 
                WHERE PRCo IN @PRCo
                {(keyId == null ? string.Empty : "AND KeyID = @KeyID")}
                ORDER BY KeyID;";
        }

        /// <summary>
        /// Relative cache endpoint for timecard entries, under the Viewpoint/pr/1 prefix shared by
        /// the payroll readers.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/timecardentry";
        protected override IEnumerable<string> UniqueProperties => new []{"KeyID"};
        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Declared inside an iterator, so the connection stays open until the caller stops
            // enumerating.
            using var conn = GetOpenConnection();
                // The company list must be bound as PRCo because the SQL refers to @PRCo; KeyID is
                // supplied in both query forms.
                var timecardEntries = conn.QueryUnbuffered<TimecardEntry>(GetSqlString(_keyId), new {PRCo = companyConfigSquashed.Companies, KeyID = _keyId});

                foreach (var timecardEntry in timecardEntries)
                {
                    // Each entry is converted with FromObject, using TimecardEntry property names,
                    // and returned as a JToken.
                    yield return JObject.FromObject(timecardEntry);
                }
        }

        /// <summary>
        /// Select list and FROM clause for bPRTH. Phase and EquipPhase are right-trimmed so
        /// trailing spaces do not reach the JSON. Besides the timecard fields, it carries
        /// InUseBatchId, BatchId and PRTBKeyID as stored. Columns keep their own names, apart from
        /// UniqueAttchID, which is returned as UniqueAttchId, and NOLOCK reads without waiting on
        /// writers' locks.
        /// </summary>
        private static string SqlString => "SELECT [PRCo] PRCo,\r\n                                                     [PRGroup] PRGroup,\r\n                                                     [PREndDate] PREndDate,\r\n                                                     [Employee] Employee,\r\n                                                     [PaySeq] PaySeq,\r\n                                                     [PostSeq] PostSeq,\r\n                                                     [Type] Type,\r\n                                                     [PostDate] PostDate,\r\n                                                     [JCCo] JCCo,\r\n                                                     [Job] Job,\r\n                                                     [PhaseGroup] PhaseGroup,\r\n                                                     RTRIM([Phase]) Phase,\r\n                                                     [JCDept] JCDept,\r\n                                                     [GLCo] GLCo,\r\n                                                     [EMCo] EMCo,\r\n                                                     [WO] WO,\r\n                                                     [WOItem] WOItem,\r\n                                                     [Equipment] Equipment,\r\n                                                     [EMGroup] EMGroup,\r\n                                                     [CostCode] CostCode,\r\n                                                     [CompType] CompType,\r\n                                                     [Component] Component,\r\n                                                     [RevCode] RevCode,\r\n                                                     [EquipCType] EquipCType,\r\n                                                     [UsageUnits] UsageUnits,\r\n                                                     [TaxState] TaxState,\r\n                                                     [LocalCode] LocalCode,\r\n                                                     [UnempState] UnempState,\r\n                                                     [InsState] InsState,\r\n                                                     [InsCode] InsCode,\r\n                                                     [PRDept] PRDept,\r\n                                                     [Crew] Crew,\r\n                                                     [Cert] Cert,\r\n                                                     [Craft] Craft,\r\n                                                     [Class] Class,\r\n                                                     [EarnCode] EarnCode,\r\n                                                     [Shift] Shift,\r\n                                                     [Hours] Hours,\r\n                                                     [Rate] Rate,\r\n                                                     [Amt] Amt,\r\n                                                     [InUseBatchId] InUseBatchId,\r\n                                                     [BatchId] BatchId,\r\n                                                     [Memo] Memo,\r\n                                                     [UniqueAttchID] UniqueAttchId,\r\n                                                     RTRIM([EquipPhase]) EquipPhase,\r\n                                                     [KeyID] KeyID,\r\n                                                     [SMCo] SMCo,\r\n                                                     [SMWorkOrder] SMWorkOrder,\r\n                                                     [SMScope] SMScope,\r\n                                                     [SMPayType] SMPayType,\r\n                                                     [SMCostType] SMCostType,\r\n                                                     [SMJCCostType] SMJCCostType,\r\n                                                     [SMPhaseGroup] SMPhaseGroup,\r\n                                                     [PRTBKeyID] PRTBKeyID,\r\n                                                     [StartTime] StartTime,\r\n                                                     [StopTime] StopTime,\r\n                                                     [BreakHours] BreakHours,\r\n                                                     [SMDepartment] SMDepartment,\r\n                                                     [EquipSMCostType] EquipSMCostType\r\n                                                FROM bPRTH WITH (NOLOCK) ";

        /// <summary>
        /// Passes every dependency to ViewpointDataReaderBase unchanged; apart from _keyId, this
        /// reader keeps no state of its own.
        /// </summary>
        public TimecardEntryDataReader(ViewpointSystemConfig systemConfig, 
            IOrganizationContext organizationContext, 
            ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
