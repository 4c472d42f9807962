/*
 * Adds a PR Entry time batch by giving BatchAddHandlerBase the source, the PRTB table and the
 * time_batches cache path. Before the batch is created, it runs the shared mandatory-field
 * validation.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.time_batches;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using System.Data;
using System;
using GnetLogger;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) :
            base(systemConfig, logger, organizationContext, "PR Entry", "PRTB", "pr/2/data/time_batches")
        {
        }

        /// <summary>
        /// The validation is called without a transaction, so its stored procedures run directly on
        /// the connection. A result with Success false carries the collected errors.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchCreate(JObject inputObject, IDbConnection conn)
        {
            return await TimeBatchesShared.ValidateMandatoryTimeBatchesActionFields(inputObject, conn);
        }
    }
}
