/*
 * Reads subcontract change order batch entry rows from the SLCB table, one configured company at a
 * time, and turns them into grouped JSON objects. GetViewpointObjects runs the query from
 * GetSqlString for each company and walks the rows in their sorted order. Each run of rows that
 * shares company, month, batch, subcontract and change order becomes one ChangeOrderBatchEntry,
 * whose Items list holds one entry per row. Each finished group is serialized with
 * JObject.FromObject and yielded, so nothing is produced until a caller enumerates the result.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.SL;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using System;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    public class ChangeOrderBatchEntriesDataReader : ViewpointDataReaderBase
    {
        protected override string DataObjectCacheEndpoint =>
            "Viewpoint/sl/1/co_batch_entries";

        protected override IEnumerable<string> UniqueProperties =>
            new[] { "KeyID" };

        public ChangeOrderBatchEntriesDataReader(
            ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext,
            ILogger logger,
            IHttpClientFactory httpClientFactory,
            ILifetimeScope autofac)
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
        /// This is a lazy iterator: each company gets its own connection inside a using block, and
        /// that connection is disposed only after all of the company's groups have been yielded or
        /// the caller stops enumerating. Grouping is a single pass that relies on the query's ORDER
        /// BY putting the rows of one group next to each other. If two rows with the same key were
        /// separated by a row with another key, they would come out as two objects.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var co in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // Dapper maps each column onto the ChangeOrderBatchEntryQueryResults property
                    // of the same name, which is why the SQL aliases every column to itself; the
                    // anonymous object supplies the @Co parameter.
                    var query = conn.Query<ChangeOrderBatchEntryQueryResults>(
                            GetSqlString(),
                            new { Co = co }
                        );

                    // Holds the group being assembled; null means no group is open, either before
                    // the first row or right after a group was yielded.
                    ChangeOrderBatchEntry batchEntry = null;
                    foreach (var coItem in query)
                    {
                        if (batchEntry != null)
                        {
                            // A change in any of the five key fields closes the current group. For
                            // rows keyed (1, M, 5, S, 2), (1, M, 5, S, 2), (1, M, 5, S, 3), the
                            // first two build one entry with two items, which is yielded when the
                            // third row arrives.
                            if (batchEntry.Co != coItem.Co ||
                                batchEntry.Mth != coItem.Mth ||
                                batchEntry.BatchId != coItem.BatchId ||
                                batchEntry.SL != coItem.SL ||
                                batchEntry.SLChangeOrder != coItem.SLChangeOrder)
                            {
                                yield return JObject.FromObject(batchEntry);
                                // Clearing the group makes the null check below start a fresh
                                // entry from the current row; without it, that row's item would be
                                // added to the group just yielded.
                                batchEntry = null;
                            }
                        }

                        if (batchEntry == null)
                        {
                            batchEntry = new ChangeOrderBatchEntry
                            {
                                Co = coItem.Co,
                                Mth = coItem.Mth,
                                BatchId = coItem.BatchId,
                                SL = coItem.SL,
                                SLChangeOrder = coItem.SLChangeOrder,
                                Items = new List<ChangeOrderBatchEntry.ChangeOrderBatchEntryItem>()
                            };
                        }

                        // Every row becomes exactly one item, including the row that opened the
                        // group, so a yielded group never has an empty Items list.
                        batchEntry.Items.Add(new ChangeOrderBatchEntry.ChangeOrderBatchEntryItem
                        {
                            BatchSeq = coItem.BatchSeq,
                            BatchTransType = coItem.BatchTransType,
                            SLTrans = coItem.SLTrans,
                            SLItem = coItem.SLItem,
                            AppChangeOrder = coItem.AppChangeOrder,
                            ActDate = coItem.ActDate,
                            Description = coItem.Description,
                            UM = coItem.UM,
                            ChangeCurUnits = coItem.ChangeCurUnits,
                            CurUnitCost = coItem.CurUnitCost,
                            ChangeCurCost = coItem.ChangeCurCost,
                            OldSL = coItem.OldSL,
                            OldSLItem = coItem.OldSLItem,
                            OldSLChangeOrder = coItem.OldSLChangeOrder,
                            OldAppChangeOrder = coItem.OldAppChangeOrder,
                            OldActDate = coItem.OldActDate,
                            OldDescription = coItem.OldDescription,
                            OldUM = coItem.OldUM,
                            OldCurUnits = coItem.OldCurUnits,
                            OldUnitCost = coItem.OldUnitCost,
                            OldCurCost = coItem.OldCurCost,
                            Notes = coItem.Notes,
                            UniqueAttchID = coItem.UniqueAttchID,
                            PMSLSeq = coItem.PMSLSeq,
                            KeyID = coItem.KeyID,
                            ChgToTax = coItem.ChgToTax,
                            ChgToJCCmtdTax = coItem.ChgToJCCmtdTax
                        });
                    }

                    // finally return un-return ed cached items
                    if (batchEntry != null)
                    {
                        // The last group is still open when the rows run out, so it is yielded
                        // here; a company with no rows yields nothing.
                        yield return JObject.FromObject(batchEntry);
                        batchEntry = null;
                    }
                }

            }
        }

        public static string GetSqlString()
        {
            return ChangeOrderBatchEntrySql;
        }

        /// <summary>
        /// Selects every batch entry column for one company from SLCB. NOLOCK reads without taking
        /// shared locks, so rows from uncommitted transactions can appear. RTRIM strips trailing
        /// padding from SL before the value reaches the key comparison and the JSON. The ORDER BY
        /// lists the grouping keys first and then BatchSeq, so the items inside each group come out
        /// in sequence order.
        /// </summary>
        private static string ChangeOrderBatchEntrySql =>
            @"
    SELECT 
        [Co] [Co], 
        [Mth] [Mth], 
        [BatchId] [BatchId], 
        RTRIM([SL]) [SL], 
        [SLChangeOrder] [SLChangeOrder], 
        [BatchSeq] [BatchSeq], 
        [BatchTransType] [BatchTransType], 
        [SLTrans] [SLTrans], 
        [SLItem] [SLItem], 
        [AppChangeOrder] [AppChangeOrder], 
        [ActDate] [ActDate], 
        [Description] [Description], 
        [UM] [UM], 
        [ChangeCurUnits] [ChangeCurUnits], 
        [CurUnitCost] [CurUnitCost], 
        [ChangeCurCost] [ChangeCurCost], 
        [OldSL] [OldSL], 
        [OldSLItem] [OldSLItem], 
        [OldSLChangeOrder] [OldSLChangeOrder], 
        [OldAppChangeOrder] [OldAppChangeOrder], 
        [OldActDate] [OldActDate], 
        [OldDescription] [OldDescription], 
        [OldUM] [OldUM], 
        [OldCurUnits] [OldCurUnits], 
        [OldUnitCost] [OldUnitCost], 
        [OldCurCost] [OldCurCost], 
        [Notes] [Notes], 
        [UniqueAttchID] [UniqueAttchID], 
        [PMSLSeq] [PMSLSeq], 
        [KeyID] [KeyID], 
        [ChgToTax] [ChgToTax], 
        [ChgToJCCmtdTax] [ChgToJCCmtdTax] 
    FROM [SLCB] WITH (NOLOCK) 
    WHERE Co = @Co 
    ORDER BY [Co], [Mth], [BatchId], [SL], [SLChangeOrder], [BatchSeq] ";
    }
}
