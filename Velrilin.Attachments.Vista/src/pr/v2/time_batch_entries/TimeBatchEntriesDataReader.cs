/*
 * Streams payroll time batch entry rows (PRTB) as JSON objects, one query per company, and holds
 * the static SQL text that other code uses to look up a row by KeyID or by its four-part key and
 * to insert a row. The override picks an optional start date from configuration and passes it to
 * the overload, which runs the date-filtered join against HQBC for every company on one open
 * connection. The read methods are iterators, so no query runs until enumeration begins, and the
 * connection stays open until enumeration ends or the enumerator is disposed. The lookup queries
 * are built by appending a WHERE clause to the shared column list, which ends in its FROM clause.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.time_batch_entries
{
    /// <summary>
    /// Rows are produced through the GetViewpointObjects override that the DataReaderBase base type
    /// declares; the public static methods only return SQL text and need no instance.
    /// </summary>
    public class TimeBatchEntriesDataReader : Vista.CacheWriter.DataReaderBase
    {
        /// <summary>
        /// Source of the two date settings that GetViewpointObjects reads, the lookback start
        /// period and PREndDateFilter.
        /// </summary>
        private readonly DataReaderConfig _config;

        public TimeBatchEntriesDataReader(
            ViewpointSystemConfig systemConfig, 
            ILogger logger,
            DataReaderConfig config) : base(systemConfig, logger)
        {
            _config = config;
        }

        /// <summary>
        /// Chooses the start date in order of precedence: a lookback DateTime from the config wins;
        /// otherwise PREndDateFilter is used if DateTime.TryParse accepts it; otherwise null, which
        /// turns the date filter off. For example, with no lookback and an unparsable or empty
        /// filter string, periodStart is null and every batch of each company is returned.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(
            Vista.CacheWriter.CompanyConfigSquashed companyConfigSquashed)
        {
            DateTime dateTimePeriodStart;
            // The (DateTime?) cast gives the inner conditional a nullable type, so that its null
            // branch compiles.
            DateTime? periodStart = 
                _config.GetLookbackStartPeriod() is DateTime periodStartTime
                    ? periodStartTime
                    : DateTime.TryParse(_config.PREndDateFilter, out dateTimePeriodStart)
                        ? (DateTime?)dateTimePeriodStart
                        : null;

            return GetViewpointObjects(companyConfigSquashed, periodStart);
        }

        /// <summary>
        /// Can be called directly with an explicit start date, which skips the config lookup in the
        /// override.
        /// </summary>
        protected IEnumerable<JObject> GetViewpointObjects(
            Vista.CacheWriter.CompanyConfigSquashed companyConfigSquashed,
            DateTime? periodStart)
        {
            // Because this is an iterator, the using declaration only disposes the connection when
            // enumeration finishes or the caller disposes the enumerator; abandoning it partway
            // without disposing leaves the connection open.
            using var conn = GetOpenConnection();
            // Only the calendar date is kept, so any time of day in periodStart is dropped; a null
            // periodStart stays null, and the SQL clause "@PREndDate is NULL OR" then matches
            // every row.
            var periodStartString = periodStart?.ToString("yyyy-MM-dd");
            // Companies are queried one after another on the same connection; an empty Companies
            // list yields no rows and runs no query.
            foreach (var companyConfigSquashedCompany in companyConfigSquashed.Companies)
            {
                // Both parameters are bound per company, and the date string is the same for each
                // query.
                foreach (var jsonObject in conn.QueryForJObjectWithCustomFields(GetSqlStringWhereCoEqualAndPREndDateGreater(),
                    new Dictionary<string, object>()
                    {
                        {"@Co", companyConfigSquashedCompany},
                        {"@PREndDate", periodStartString }
                    },
                        timeout: 60))
                {
                    // Each row is handed to the caller as it is read, so callers see the first
                    // company's rows before the next company is queried.
                    yield return jsonObject;
                }
            }
        }

        /// <summary>
        /// Joins each entry to its batch header in HQBC on Co, Mth and BatchId so it can filter on
        /// the header's PREndDate, yet selects only PRTB columns. The comparison is strictly
        /// greater, so batches whose PREndDate equals the start date are left out. NOLOCK lets the
        /// read see uncommitted rows. The ORDER BY groups output by company, month, batch and then
        /// sequence.
        /// </summary>
        public static string GetSqlStringWhereCoEqualAndPREndDateGreater()
        {
            return @"
    SELECT [PRTB].* 
    FROM [PRTB] WITH (NOLOCK) 
    INNER JOIN [HQBC] WITH (NOLOCK) 
        on PRTB.Co = HQBC.Co AND PRTB.Mth = HQBC.Mth AND PRTB.BatchId = HQBC.BatchId
    WHERE PRTB.Co = @Co AND (@PREndDate is NULL OR HQBC.PREndDate > @PREndDate) 
    ORDER BY PRTB.Co, PRTB.Mth, PRTB.BatchId, PRTB.BatchSeq;";
        }

        /// <summary>
        /// Relies on SqlString ending with its FROM clause and a trailing space, so the appended
        /// WHERE follows directly.
        /// </summary>
        public static string GetSqlStringWhereKeyIDEqual()
        {
            return SqlString + @"
                WHERE KeyID = @KeyID;";
        }

        /// <summary>
        /// Matches one entry by its four-part key, the same columns the batch query orders by and
        /// the insert hands back.
        /// </summary>
        public static string GetSqlStringWhereNaturalEqual()
        {
            return SqlString + @"
                WHERE Co = @Co
                  AND Mth = @Mth
                  AND BatchId = @BatchId
                  AND BatchSeq = @BatchSeq;";
        }

        /// <summary>
        /// The returned batch binds one parameter per listed column, named after that column, with
        /// KeyID left out, and it returns a single row holding the inserted key values.
        /// </summary>
        public static string GetSqlString_Insert()
        {
            return SqlString_Insert;
        }

        /// <summary>
        /// Every column is aliased to its own name, so JSON property names match the column names;
        /// the text ends at the FROM clause so callers can append a filter.
        /// </summary>
        private static string SqlString
        {
            get
            {
                return @"
    SELECT 
        [Co] [Co],
        [Mth] [Mth],
        [BatchId] [BatchId],
        [BatchSeq] [BatchSeq],
        [BatchTransType] [BatchTransType],
        [Employee] [Employee],
        [PaySeq] [PaySeq],
        [PostSeq] [PostSeq],
        [Type] [Type],
        [DayNum] [DayNum],
        [PostDate] [PostDate],
        [JCCo] [JCCo],
        [Job] [Job],
        [PhaseGroup] [PhaseGroup],
        [Phase] [Phase],
        [GLCo] [GLCo],
        [EMCo] [EMCo],
        [WO] [WO],
        [WOItem] [WOItem],
        [Equipment] [Equipment],
        [EMGroup] [EMGroup],
        [CostCode] [CostCode],
        [CompType] [CompType],
        [Component] [Component],
        [RevCode] [RevCode],
        [EquipCType] [EquipCType],
        [UsageUnits] [UsageUnits],
        [TaxState] [TaxState],
        [LocalCode] [LocalCode],
        [UnempState] [UnempState],
        [InsState] [InsState],
        [InsCode] [InsCode],
        [PRDept] [PRDept],
        [Crew] [Crew],
        [Cert] [Cert],
        [Craft] [Craft],
        [Class] [Class],
        [EarnCode] [EarnCode],
        [Shift] [Shift],
        [Hours] [Hours],
        [Rate] [Rate],
        [Amt] [Amt],
        [OldEmployee] [OldEmployee],
        [OldPaySeq] [OldPaySeq],
        [OldPostSeq] [OldPostSeq],
        [OldType] [OldType],
        [OldPostDate] [OldPostDate],
        [OldJCCo] [OldJCCo],
        [OldJob] [OldJob],
        [OldPhaseGroup] [OldPhaseGroup],
        [OldPhase] [OldPhase],
        [OldGLCo] [OldGLCo],
        [OldEMCo] [OldEMCo],
        [OldWO] [OldWO],
        [OldWOItem] [OldWOItem],
        [OldEquipment] [OldEquipment],
        [OldEMGroup] [OldEMGroup],
        [OldCostCode] [OldCostCode],
        [OldCompType] [OldCompType],
        [OldComponent] [OldComponent],
        [OldRevCode] [OldRevCode],
        [OldEquipCType] [OldEquipCType],
        [OldUsageUnits] [OldUsageUnits],
        [OldTaxState] [OldTaxState],
        [OldLocalCode] [OldLocalCode],
        [OldUnempState] [OldUnempState],
        [OldInsState] [OldInsState],
        [OldInsCode] [OldInsCode],
        [OldPRDept] [OldPRDept],
        [OldCrew] [OldCrew],
        [OldCert] [OldCert],
        [OldCraft] [OldCraft],
        [OldClass] [OldClass],
        [OldEarnCode] [OldEarnCode],
        [OldShift] [OldShift],
        [OldHours] [OldHours],
        [OldRate] [OldRate],
        [OldAmt] [OldAmt],
        [Memo] [Memo],
        [OldMemo] [OldMemo],
        [UniqueAttchID] [UniqueAttchID],
        [EquipPhase] [EquipPhase],
        [OldEquipPhase] [OldEquipPhase],
        [KeyID] [KeyID],
        [SMCo] [SMCo],
        [SMWorkOrder] [SMWorkOrder],
        [SMScope] [SMScope],
        [SMPayType] [SMPayType],
        [OldSMCo] [OldSMCo],
        [OldSMWorkOrder] [OldSMWorkOrder],
        [OldSMScope] [OldSMScope],
        [OldSMPayType] [OldSMPayType],
        [SMCostType] [SMCostType],
        [OldSMCostType] [OldSMCostType],
        [SMJCCostType] [SMJCCostType],
        [OldSMJCCostType] [OldSMJCCostType],
        [StartTime] [StartTime],
        [StopTime] [StopTime],
        [BreakHours] [BreakHours],
        [OldStartTime] [OldStartTime],
        [OldStopTime] [OldStopTime],
        [OldBreakHours] [OldBreakHours],
        [EquipSMCostType] [EquipSMCostType],
        [OldEquipSMCostType] [OldEquipSMCostType],
        [AutoOTLevel] [AutoOTLevel] 
    FROM [PRTB] WITH (NOLOCK) ";
            }
        }

        private static string SqlString_Insert
        {
            get
            {
                // The closing SELECT on @resultVar is what the caller reads back; without it the
                // batch would return no result set.
                return @"
    DECLARE @resultVar TABLE   (    	
        [Co] bCompany NOT NULL, [Mth] smalldatetime NOT NULL,
	    [BatchId] int NOT NULL, [BatchSeq] int NOT NULL, KeyID [bigint] NOT NULL );    

    INSERT INTO [PRTB] (
        [Co], 
        [Mth], 
        [BatchId], 
        [BatchSeq], 
        [BatchTransType], 
        [Employee], 
        [PaySeq], 
        [PostSeq], 
        [Type], 
        [DayNum], 
        [PostDate], 
        [JCCo], 
        [Job], 
        [PhaseGroup], 
        [Phase], 
        [GLCo], 
        [EMCo], 
        [WO], 
        [WOItem], 
        [Equipment], 
        [EMGroup], 
        [CostCode], 
        [CompType], 
        [Component], 
        [RevCode], 
        [EquipCType], 
        [UsageUnits], 
        [TaxState], 
        [LocalCode], 
        [UnempState], 
        [InsState], 
        [InsCode], 
        [PRDept], 
        [Crew], 
        [Cert], 
        [Craft], 
        [Class], 
        [EarnCode], 
        [Shift], 
        [Hours], 
        [Rate], 
        [Amt], 
        [OldEmployee], 
        [OldPaySeq], 
        [OldPostSeq], 
        [OldType], 
        [OldPostDate], 
        [OldJCCo], 
        [OldJob], 
        [OldPhaseGroup], 
        [OldPhase], 
        [OldGLCo], 
        [OldEMCo], 
        [OldWO], 
        [OldWOItem], 
        [OldEquipment], 
        [OldEMGroup], 
        [OldCostCode], 
        [OldCompType], 
        [OldComponent], 
        [OldRevCode], 
        [OldEquipCType], 
        [OldUsageUnits], 
        [OldTaxState], 
        [OldLocalCode], 
        [OldUnempState], 
        [OldInsState], 
        [OldInsCode], 
        [OldPRDept], 
        [OldCrew], 
        [OldCert], 
        [OldCraft], 
        [OldClass], 
        [OldEarnCode], 
        [OldShift], 
        [OldHours], 
        [OldRate], 
        [OldAmt], 
        [Memo], 
        [OldMemo], 
        [UniqueAttchID], 
        [EquipPhase], 
        [OldEquipPhase], 
        --[KeyID], 
        [SMCo], 
        [SMWorkOrder], 
        [SMScope], 
        [SMPayType], 
        [OldSMCo], 
        [OldSMWorkOrder], 
        [OldSMScope], 
        [OldSMPayType], 
        [SMCostType], 
        [OldSMCostType], 
        [SMJCCostType], 
        [OldSMJCCostType], 
        [StartTime], 
        [StopTime], 
        [BreakHours], 
        [OldStartTime], 
        [OldStopTime], 
        [OldBreakHours], 
        [EquipSMCostType], 
        [OldEquipSMCostType], 
        [AutoOTLevel] )
    output inserted.Co, inserted.Mth, inserted.BatchId, inserted.BatchSeq, inserted.KeyID
    into @resultVar
    values (
        @Co, 
        @Mth, 
        @BatchId, 
        @BatchSeq, 
        @BatchTransType, 
        @Employee, 
        @PaySeq, 
        @PostSeq, 
        @Type, 
        @DayNum, 
        @PostDate, 
        @JCCo, 
        @Job, 
        @PhaseGroup, 
        @Phase, 
        @GLCo, 
        @EMCo, 
        @WO, 
        @WOItem, 
        @Equipment, 
        @EMGroup, 
        @CostCode, 
        @CompType, 
        @Component, 
        @RevCode, 
        @EquipCType, 
        @UsageUnits, 
        @TaxState, 
        @LocalCode, 
        @UnempState, 
        @InsState, 
        @InsCode, 
        @PRDept, 
        @Crew, 
        @Cert, 
        @Craft, 
        @Class, 
        @EarnCode, 
        @Shift, 
        @Hours, 
        @Rate, 
        @Amt, 
        @OldEmployee, 
        @OldPaySeq, 
        @OldPostSeq, 
        @OldType, 
        @OldPostDate, 
        @OldJCCo, 
        @OldJob, 
        @OldPhaseGroup, 
        @OldPhase, 
        @OldGLCo, 
        @OldEMCo, 
        @OldWO, 
        @OldWOItem, 
        @OldEquipment, 
        @OldEMGroup, 
        @OldCostCode, 
        @OldCompType, 
        @OldComponent, 
        @OldRevCode, 
        @OldEquipCType, 
        @OldUsageUnits, 
        @OldTaxState, 
        @OldLocalCode, 
        @OldUnempState, 
        @OldInsState, 
        @OldInsCode, 
        @OldPRDept, 
        @OldCrew, 
        @OldCert, 
        @OldCraft, 
        @OldClass, 
        @OldEarnCode, 
        @OldShift, 
        @OldHours, 
        @OldRate, 
        @OldAmt, 
        @Memo, 
        @OldMemo, 
        @UniqueAttchID, 
        @EquipPhase, 
        @OldEquipPhase, 
        --@KeyID, 
        @SMCo, 
        @SMWorkOrder, 
        @SMScope, 
        @SMPayType, 
        @OldSMCo, 
        @OldSMWorkOrder, 
        @OldSMScope, 
        @OldSMPayType, 
        @SMCostType, 
        @OldSMCostType, 
        @SMJCCostType, 
        @OldSMJCCostType, 
        @StartTime, 
        @StopTime, 
        @BreakHours, 
        @OldStartTime, 
        @OldStopTime, 
        @OldBreakHours, 
        @EquipSMCostType, 
        @OldEquipSMCostType, 
        @AutoOTLevel );
    select * from @resultVar;
    ";
            }
        }
    }
}
