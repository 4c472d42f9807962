/*
 * Reads timecard entry batch rows from bPRTB and yields each as a JSON object for the
 * timecardEntryBatch cache endpoint. GetSqlString chooses either a company filter or a
 * single-KeyID filter. GetViewpointObjects binds the company list as @Co and serializes each
 * mapped TimecardEntryBatch while its connection stays open.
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
    public class TimecardEntryBatchDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Chooses the query form: null reads all rows of the listed companies, and a value reads
        /// only the row with that KeyID.
        /// </summary>
        private int? _keyId;

        public TimecardEntryBatchDataReader(ViewpointSystemConfig systemConfig, 
            IOrganizationContext organizationContext, 
            ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        /// <summary>
        /// Relative cache endpoint for timecard entry batch rows, under the Viewpoint/pr/1 prefix
        /// shared by the payroll readers.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/timecardEntryBatch";
        protected override IEnumerable<string> UniqueProperties => new []{"KeyID"};
        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyid = null)
        {
            if(keyid == null)
                return $@"{SqlString} WHERE Co IN @Co
                                        ORDER BY KeyID";

            return $@"{SqlString} WHERE KeyID = @KeyID
                                    ORDER BY KeyID";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Declared inside an iterator, so the connection is released only when enumeration
            // completes or the enumerator is disposed.
            using var conn = GetOpenConnection();
                // The SQL names the company list @Co, so the anonymous object maps Companies to
                // Co; KeyID is supplied in both cases.
                var timecardEntryBatches = conn.QueryUnbuffered<TimecardEntryBatch>(GetSqlString(_keyId), new {Co = companyConfigSquashed.Companies, KeyID = _keyId});

                foreach (var timecardEntryBatch in timecardEntryBatches)
                {
                    // Each row is serialized into its own JObject as soon as it is enumerated, so
                    // callers receive entries one at a time.
                    yield return JObject.FromObject(timecardEntryBatch);
                }
        }

        /// <summary>
        /// Select list and FROM clause shared by both query forms. Phase and EquipPhase go through
        /// RTRIM, so trailing spaces are removed before mapping; for example, '01-100   ' becomes
        /// '01-100'. Most columns keep their own names, and Dapper's default mapping ignores case,
        /// so KeyID and UniqueAttchId bind to matching properties. NOLOCK reads without taking
        /// shared locks. The spaces after Memo are only whitespace inside the string.
        /// </summary>
        private static string SqlString => "SELECT [Co] Co,\r\n                                                     [Mth] Mth,\r\n                                                     [BatchId] BatchId,\r\n                                                     [BatchSeq] BatchSeq,\r\n                                                     [BatchTransType] BatchTransType,\r\n                                                     [Employee] Employee,\r\n                                                     [PaySeq] PaySeq,\r\n                                                     [PostSeq] PostSeq,\r\n                                                     [Type] Type,\r\n                                                     [DayNum] DayNum,\r\n                                                     [PostDate] PostDate,\r\n                                                     [JCCo] JCCo,\r\n                                                     [Job] Job,\r\n                                                     [PhaseGroup] PhaseGroup,\r\n                                                     RTRIM([Phase]) Phase,\r\n                                                     [GLCo] GLCo,\r\n                                                     [EMCo] EMCo,\r\n                                                     [WO] WO,\r\n                                                     [WOItem] WOItem,\r\n                                                     [Equipment] Equipment,\r\n                                                     [EMGroup] EMGroup,\r\n                                                     [CostCode] CostCode,\r\n                                                     [CompType] CompType,\r\n                                                     [Component] Component,\r\n                                                     [RevCode] RevCode,\r\n                                                     [EquipCType] EquipCType,\r\n                                                     [UsageUnits] UsageUnits,\r\n                                                     [TaxState] TaxState,\r\n                                                     [LocalCode] LocalCode,\r\n                                                     [UnempState] UnempState,\r\n                                                     [InsState] InsState,\r\n                                                     [InsCode] InsCode,\r\n                                                     [PRDept] PRDept,\r\n                                                     [Crew] Crew,\r\n                                                     [Cert] Cert,\r\n                                                     [Craft] Craft,\r\n                                                     [Class] Class,\r\n                                                     [EarnCode] EarnCode,\r\n                                                     [Shift] Shift,\r\n                                                     [Hours] Hours,\r\n                                                     [Rate] Rate,\r\n                                                     [Amt] Amt,\r\n                                                     [Memo] Memo,                                            \r\n                                                     [UniqueAttchID] UniqueAttchId,\r\n                                                     RTRIM([EquipPhase]) EquipPhase,\r\n                                                     [KeyID] KeyID,\r\n                                                     [SMCo] SMCo,\r\n                                                     [SMWorkOrder] SMWorkOrder,\r\n                                                     [SMScope] SMScope,\r\n                                                     [SMPayType] SMPayType,\r\n                                                     [SMCostType] SMCostType,\r\n                                                     [SMJCCostType] SMJCCostType,\r\n                                                     [StartTime] StartTime,\r\n                                                     [StopTime] StopTime,\r\n                                                     [BreakHours] BreakHours,\r\n                                                     [EquipSMCostType] EquipSMCostType\r\n                                            FROM bPRTB WITH (NOLOCK) ";
    }
}
