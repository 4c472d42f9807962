/*
 * Reads EM work-file rows from the EMWF table for the configured EM groups and streams them as
 * JSON objects. The class only overrides GetViewpointObjects. The connection comes from
 * DataReaderBase's GetOpenConnection, and rows become JSON objects through the
 * QueryForJObjectWithCustomFields extension. Because the method is an iterator, no connection is
 * opened until a caller starts enumerating, and the connection is disposed when enumeration
 * finishes or the enumerator is disposed.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.em.v2.component_transfers
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Exposes the component-transfers object cache endpoint constant through this reader type.
        /// </summary>
        public const string Pointer = Constants.component_transfers.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each EM group is wrapped in an InClauseValue, and the list becomes the value of
                // @EMGroup_List inside the IN clause, so the groups are passed as parameters
                // instead of being written into the SQL text.
                var emGroups = companyConfigSquashed.EMGroups.Select(x => new DbConnectionExtensions.InClauseValue { Value = x }).ToList();

                // The columns are listed explicitly, including the set with the _1 suffix and
                // rstrdtid$, so the JSON property names follow exactly these column names.
                // Unprefixed columns still resolve to EMWF because it is the only table. NOLOCK
                // reads take no shared locks, so rows from uncommitted work can appear. The ORDER
                // BY on EMGroup, Mth, BatchId and BatchSeq fixes the order in which objects are
                // yielded.
                var viewpointTypes = conn.QueryForJObjectWithCustomFields(@"
SELECT 
	[v_EMWF].[EMGroup]
	,[v_EMWF].[RecType]
	,[v_EMWF].[Component]
	,[v_EMWF].[Description]
	,[v_EMWF].[PriceCode]
	,[v_EMWF].[UM]
	,[v_EMWF].[Mth]
	,[v_EMWF].[BatchTransType]
	,[v_EMWF].[Dept]
	,[v_EMWF].[APCo]
	,[v_EMWF].[ARCo]
	,[v_EMWF].[INCo]
	,[v_EMWF].[MatlGroup]
	,[v_EMWF].[Category]
	,[v_EMWF].[Material]
	,[v_EMWF].[UnitHours]
	,[v_EMWF].[HourAmt]
	,[v_EMWF].[UnitAmt]
	,[v_EMWF].[UnitCost]
	,[v_EMWF].[Amount]
	,[v_EMWF].[MatlPhase]
	,[v_EMWF].[MatlJCCType]
	,[v_EMWF].[BatchSeq]
	,[v_EMWF].[EMTrans]
	,[v_EMWF].[Source]
	,[v_EMWF].[TransDate]
	,[v_EMWF].[ActDate]
	,[v_EMWF].[GLCo]
	,[v_EMWF].[GLTransAcct]
	,[v_EMWF].[GLOffsetAcct]
	,[v_EMWF].[Contract]
	,[v_EMWF].[Item]
	,[v_EMWF].[ContractUnits]
	,[v_EMWF].[ContractAmt]
	,[v_EMWF].[Allocated]
	,[v_EMWF].[ECM]
	,[v_EMWF].[BillFlag]
	,[v_EMWF].[NewTrans]
	,[v_EMWF].[EMGroup_1]
	,[v_EMWF].[RecType_1]
	,[v_EMWF].[Component_1]
	,[v_EMWF].[Description_1]
	,[v_EMWF].[PriceCode_1]
	,[v_EMWF].[UM_1]
	,[v_EMWF].[Mth_1]
	,[v_EMWF].[BatchTransType_1]
	,[v_EMWF].[Dept_1]
	,[v_EMWF].[APCo_1]
	,[v_EMWF].[ARCo_1]
	,[v_EMWF].[INCo_1]
	,[v_EMWF].[MatlGroup_1]
	,[v_EMWF].[Category_1]
	,[v_EMWF].[Material_1]
	,[v_EMWF].[UnitHours_1]
	,[v_EMWF].[HourAmt_1]
	,[v_EMWF].[UnitAmt_1]
	,[v_EMWF].[UnitCost_1]
	,[v_EMWF].[Amount_1]
	,[v_EMWF].[InUseMth]
	,[v_EMWF].[InUseBatchId]
	,[v_EMWF].[MatlPhase_1]
	,[v_EMWF].[MatlJCCType_1]
	,[v_EMWF].[BatchSeq_1]
	,[v_EMWF].[EMTrans_1]
	,[v_EMWF].[Source_1]
	,[v_EMWF].[TransDate_1]
	,[v_EMWF].[ActDate_1]
	,[v_EMWF].[GLCo_1]
	,[v_EMWF].[GLTransAcct_1]
	,[v_EMWF].[GLOffsetAcct_1]
	,[v_EMWF].[cstGLTransAcct_1]
	,[v_EMWF].[cstGLOffsetAcct_1]
	,[v_EMWF].[Contract_1]
	,[v_EMWF].[Item_1]
	,[v_EMWF].[ContractUnits_1]
	,[v_EMWF].[ContractAmt_1]
	,[v_EMWF].[Allocated_1]
	,[v_EMWF].[ECM_1]
	,[v_EMWF].[RevType]
	,[v_EMWF].[Revenue]
	,[v_EMWF].[RevBillFlag]
	,[v_EMWF].[ApplyRev]
	,[v_EMWF].[CostingSettings]
	,[v_EMWF].[DeleteSeq]
	,[QueuedBatchId]
	,[Status]
	,[UploadDate]
	,[UploadVal]
	,[CurrentUserPage]
	,[QueuedBatchState]
	,[KeyID]
	,[RecurringBatchID]
	,[Notes]
	,[UniqueAttchID]
	,[UniqueAttchID_1]
	,[WFKeyField]
	,[WFValueField]
	,[WFTableName]
	,[Posted]
	,[PostingErrors]
	,[PostingSource]
	,[PostingProcessId]
	,[PostingSessionId]
	,[UserName]
	,[TimeZone]
	,[CreatedBy]
	,[DateCreated]
	,[ModifiedBy]
	,[DateModified]
	,[BatchId]
	,[ControllerId]
	,[GUID]
	,[GPSCoordinates]
	,[ICXAcct]
	,[UsedLastMtl]
	,[v_EMWF].rstrdtid$
FROM EMWF AS [v_EMWF] WITH (NOLOCK)
	WHERE EMGroup in (@EMGroup_List)
	ORDER BY EMGroup, Mth, BatchId, BatchSeq
", new Dictionary<string, object>()
                {
                    { "@EMGroup_List", emGroups },
                });

                // Yielding inside the using block keeps the connection open until the last row has
                // been handed to the caller.
                foreach (var item in viewpointTypes)
                {
                    yield return item;
                }
            }
        }
    }
}
