/*
 * Configures the shared batch-cancel base for the POCB table under the source "PO Change" by
 * passing it the procedure name bspPOBatchClear, two cache paths and three input parameters. The
 * class adds no behaviour of its own.
 */
using GnetLogger;
using PriviNia.Core;
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;

namespace Velrilin.Attachments.Vista.po.v2.co_batches.cancel
{
    public class CancelCoBatchesHandler : BatchCancelHandlerBase
    {
        public CancelCoBatchesHandler(Velrilin.Attachments.Vista.ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "POCB", "PO Change", "bspPOBatchClear", "po/2/data/co_batches", "po/2/data/co_batch_entries",
                new List<BatchCancelHandlerBase.Parameters>()
                {
                    new BatchCancelHandlerBase.Parameters() { name = "Co", dbType = DbType.Int32, direction = ParameterDirection.Input },
                    new BatchCancelHandlerBase.Parameters() { name = "Mth", dbType = DbType.DateTime, direction = ParameterDirection.Input },
                    new BatchCancelHandlerBase.Parameters() { name = "BatchId", dbType = DbType.Int32, direction = ParameterDirection.Input }
                })
        {
        }
    }
}
