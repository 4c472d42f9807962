/*
 * Cancels a PO batch by configuring BatchCancelHandlerBase with the POHB table and the clear
 * procedure bspPOBatchClear. It also names the cache paths for batches and batch entries.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.po_batches.cancel
{
    public class CancelPoBatchHandler : BatchCancelHandlerBase
    {
        /// <summary>
        /// Here the table name comes before the source, unlike in the add handler. The procedure
        /// receives Co as Int32, Mth as DateTime and BatchId as Int32, all as input parameters.
        /// </summary>
        public CancelPoBatchHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext, "POHB", "PO Entry", "bspPOBatchClear", "po/2/data/po_batches", "po/2/data/po_batch_entries",
                new List<Parameters>
                {
                    new Parameters{name = "Co", dbType = DbType.Int32, direction = ParameterDirection.Input},
                    new Parameters{name = "Mth", dbType = DbType.DateTime, direction = ParameterDirection.Input},
                    new Parameters{name = "BatchId", dbType = DbType.Int32, direction = ParameterDirection.Input},
                }) { }
    }
}
