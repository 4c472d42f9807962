/*
 * Adds an SL batch by configuring the shared batch add handler with "SL Entry", the SLHB table and
 * the sl/2/data/sl_batches cache endpoint. Nothing is overridden, so every step of the add, from
 * validation to the cache update, runs in the base class with these values.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.sl.v2.sl_batches.add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(
                  systemConfig,
                  logger,
                  organizationContext,
                  "SL Entry",
                  "SLHB",
                  "sl/2/data/sl_batches"
                )
        {
        }
    }
}
