/*
 * Cancels an 'SL Change' batch by giving the shared batch-cancel base class the SLCB table, the
 * bspSLBatchClear procedure, and the cache paths for both headers and entries.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.sl.v2.co_batches.cancel
{
    public class CancelCoBatchesHandler : BatchCancelHandlerBase
    {
        /// <summary>
        /// The parameter list names the batch key columns Co, Mth and BatchId with Int32, DateTime
        /// and Int32 types, all inputs only.
        /// </summary>
        public CancelCoBatchesHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext
            ) : base(systemConfig, logger, organizationContext,
                "SLCB",
                "SL Change",
                "bspSLBatchClear",
                "sl/2/data/co_batches",
                "sl/2/data/co_batch_entries",
                new List<Parameters>
                {
                    new Parameters { name = "Co", dbType = DbType.Int32, direction = ParameterDirection.Input },
                    new Parameters { name = "Mth", dbType = DbType.DateTime, direction = ParameterDirection.Input },
                    new Parameters { name = "BatchId", dbType = DbType.Int32, direction = ParameterDirection.Input }
                })
        {
        }
    }
}
