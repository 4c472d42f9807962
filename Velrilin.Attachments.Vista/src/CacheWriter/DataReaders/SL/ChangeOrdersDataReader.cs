/*
 * Reads subcontract change order detail rows for each configured company and yields one JSON
 * object per change order, optionally limited to subcontracts that pass a closed-month filter.
 * GetViewpointObjects runs SqlString with the company and the filter from
 * ChangeOrdersDataReaderConfig. It then folds consecutive rows that share company, subcontract and
 * change order number into a ChangeOrder, whose Items list carries one entry per row. The grouping
 * key is the same set of fields the class reports as UniqueProperties.
 */
using System;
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

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    public class ChangeOrdersDataReader : ViewpointDataReaderBase
    {
        private readonly ChangeOrdersDataReaderConfig _slChangeOrdersConfig;

        protected override string DataObjectCacheEndpoint =>
            "Viewpoint/sl/1/change_orders";

        protected override IEnumerable<string> UniqueProperties =>
            new[] { "SLCo", "SL", "SLChangeOrder" };

        public ChangeOrdersDataReader(
            ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext,
            ILogger logger,
            IHttpClientFactory httpClientFactory,
            ChangeOrdersDataReaderConfig slChangeOrdersConfig,
            ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
            _slChangeOrdersConfig = slChangeOrdersConfig;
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
        /// Uses the same single-pass grouping as the batch entry reader. Rows arrive ordered by
        /// SLCo, SL and SLChangeOrder, the open group is yielded when any of those values changes,
        /// and the last group is yielded after the loop. Each company's connection stays open until
        /// its groups are consumed.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var co in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // When SubcontractMthClosedFilter is null, the SQL keeps every subcontract of
                    // the company. Otherwise, a subcontract whose MthClosed falls before the
                    // filter is dropped, together with all of its change order rows.
                    var query = conn.Query<ChangeOrdersQueryResults>(
                        SqlString,
                        new
                        {
                            SLCo = co,
                            MthClosed = _slChangeOrdersConfig.SubcontractMthClosedFilter
                        }
                    );

                    ChangeOrder cachedObject = null;
                    foreach (var coItem in query)
                    {
                        if (cachedObject != null)
                        {
                            // For example, rows keyed (1, S, 1), (1, S, 1), (1, S, 2) produce
                            // change order 1 with two items and then start change order 2. The
                            // ORDER BY has no column after SLChangeOrder, so the query does not
                            // fix the order of items inside one group.
                            if (cachedObject.SLCo != coItem.SLCo ||
                                cachedObject.SL != coItem.SL ||
                                cachedObject.SLChangeOrder != coItem.SLChangeOrder)
                            {
                                yield return JObject.FromObject(cachedObject);
                                cachedObject = null;
                            }
                        }

                        // Reached for the first row and for the row that closed the previous
                        // group. The header fields are copied only here, so later rows in the
                        // group contribute only items.
                        if (cachedObject == null)
                        {
                            cachedObject = new ChangeOrder
                            {
                                SLCo = coItem.SLCo,
                                SL = coItem.SL,
                                SLChangeOrder = coItem.SLChangeOrder,
                                Items = new List<ChangeOrder.ChangeOrderItem>()
                            };
                        }

                        cachedObject.Items.Add(new ChangeOrder.ChangeOrderItem
                        {
                            Mth = coItem.Mth,
                            SLTrans = coItem.SLTrans,
                            SLItem = coItem.SLItem,
                            AppChangeOrder = coItem.AppChangeOrder,
                            ActDate = coItem.ActDate,
                            Description = coItem.Description,
                            UM = coItem.UM,
                            ChangeCurUnits = coItem.ChangeCurUnits,
                            ChangeCurUnitCost = coItem.ChangeCurUnitCost,
                            ChangeCurCost = coItem.ChangeCurCost,
                            BatchId = coItem.BatchId,
                            PostedDate = coItem.PostedDate,
                            InUseBatchId = coItem.InUseBatchId,
                            Notes = coItem.Notes,
                            UniqueAttchID = coItem.UniqueAttchID,
                            PurgeYN = coItem.PurgeYN,
                            KeyID = coItem.KeyID,
                            ChgToTax = coItem.ChgToTax,
                            ChgToJCCmtdTax = coItem.ChgToJCCmtdTax
                        });
                    }

                    // finally return un-return ed cached items
                    if (cachedObject != null)
                    {
                        // Flushes the group that is still open when the rows run out; an empty
                        // result for a company yields nothing.
                        yield return JObject.FromObject(cachedObject);
                        cachedObject = null;
                    }
                }
            }
        }

        public static string GetSqlString()
        {
            return SqlString;
        }

        public static string SqlString =
            @"
    WITH SL ([SLCo], [SL])
    AS
    (
	    SELECT [SLCo] , [SL]
	    FROM [SLHD] WITH (NOLOCK) 
	    WHERE 
            SLCo = @SLCo
		    and
		    (
			    @MthClosed is null --get all
			    or
			    (MthClosed is null or MthClosed >= @MthClosed)
		    )
    )
    SELECT 
        co.[SLCo] [SLCo], 
        RTRIM(co.[SL]) [SL], 
        co.[SLChangeOrder] [SLChangeOrder], 
        co.[Mth] [Mth], 
        co.[SLTrans] [SLTrans], 
        co.[SLItem] [SLItem], 
        co.[AppChangeOrder] [AppChangeOrder], 
        co.[ActDate] [ActDate], 
        co.[Description] [Description], 
        co.[UM] [UM], 
        co.[ChangeCurUnits] [ChangeCurUnits], 
        co.[ChangeCurUnitCost] [ChangeCurUnitCost], 
        co.[ChangeCurCost] [ChangeCurCost], 
        co.[BatchId] [BatchId], 
        co.[PostedDate] [PostedDate], 
        co.[InUseBatchId] [InUseBatchId], 
        co.[Notes] [Notes], 
        co.[UniqueAttchID] [UniqueAttchID], 
        co.[PurgeYN] [PurgeYN], 
        co.[KeyID] [KeyID], 
        co.[ChgToTax] [ChgToTax], 
        co.[ChgToJCCmtdTax] [ChgToJCCmtdTax] 
    FROM SL sl
    INNER JOIN [SLCD] co WITH (NOLOCK) on sl.SLCo = co.SLCo and sl.SL = co.SL
    ORDER BY co.[SLCo], co.[SL], co.[SLChangeOrder]; ";
    }
}
