/*
 * Cancels an SL batch by configuring the shared batch cancel handler. It passes the SLHB table,
 * the "SL Entry" source, the bspSLBatchClear clear procedure, and the cache endpoints for batches
 * and for batch entries. The clear procedure gets three input parameters, Co, Mth and BatchId,
 * which are the keys SLCB entries are ordered by. Everything else the cancel does happens in the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;

namespace Velrilin.Attachments.Vista.sl.v2.sl_batches.cancel
{
    public class CancelSLBatchesHandler : BatchCancelHandlerBase
    {
        public CancelSLBatchesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig,
                  logger,
                  organizationContext,
                  "SLHB",
                  "SL Entry",
                  "bspSLBatchClear",
                  "sl/2/data/sl_batches",
                  cacheChangesLineItems: "sl/2/data/sl_batch_entries",
                  batchClearParams:
                    new List<Parameters>
                    {
                        new Parameters
                        {
                            // Each entry gives a parameter name, its database type and its
                            // direction. Co and BatchId are integers and Mth is a date-time, all
                            // inputs.
                            name = "Co",
                            dbType = DbType.Int32,
                            direction = ParameterDirection.Input
                        },
                        new Parameters
                        {
                            name = "Mth",
                            dbType = DbType.DateTime,
                            direction = ParameterDirection.Input
                        },
                        new Parameters
                        {
                            name = "BatchId",
                            dbType = DbType.Int32,
                            direction = ParameterDirection.Input
                        },

                    }
                )
        {
        }
    }
}
