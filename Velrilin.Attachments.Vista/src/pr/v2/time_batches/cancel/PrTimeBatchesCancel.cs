/*
 * Cancels or clears a PR Entry time batch by configuring BatchCancelHandlerBase with the PRTB
 * table, the source and the clearing procedure. It passes two cache paths: one for time batches
 * and one for their entries. It also passes the procedure's typed parameter list. The class adds
 * no behavior of its own beyond the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using StoredProcedureParameters = Velrilin.Attachments.Vista.ActionProcessor.BatchOperations.BatchCancelHandlerBase.Parameters;


namespace Velrilin.Attachments.Vista.pr.v2.time_batches.cancel
{
    public class PrTimeBatchesCancel : BatchCancelHandlerBase
    {
        /// <summary>
        ///     Batch Cancel or Clear Function: bspPRBatchClear
        ///     Parameters
        ///     Co
        ///     Mth
        ///     BatchId
        /// </summary>
        public PrTimeBatchesCancel(
            ViewpointSystemConfig systemConfig,
            GnetLogger.ILogger logger,
            IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "PRTB", "PR Entry", "bspPRBatchClear",
                  "pr/2/data/time_batches", "pr/2/data/time_batch_entries",
                  new List<StoredProcedureParameters>
                  {
                      new StoredProcedureParameters {
                          // Names carry no @ prefix. Each parameter is input-only, so nothing is
                          // read back from the procedure through this list. Their types are Int32,
                          // DateTime and Int32 in the order given.
                          name = "Co",
                          dbType = DbType.Int32,
                          direction = ParameterDirection.Input
                      },
                      new StoredProcedureParameters
                      {
                          name = "Mth",
                          dbType = DbType.DateTime,
                          direction = ParameterDirection.Input
                      },
                      new StoredProcedureParameters
                      {
                          name = "BatchId",
                          dbType = DbType.Int32,
                          direction = ParameterDirection.Input
                      }
                  }
            )
        {
        }

    }
}
