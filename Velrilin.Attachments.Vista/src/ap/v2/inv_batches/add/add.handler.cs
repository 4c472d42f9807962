/*
 * Adds AP Entry batches by handing BatchAddHandlerBase the source "AP Entry", the table "APHB" and
 * the cache path "ap/2/data/inv_batches"; all add behavior comes from the base class. The lock,
 * unlock, post and upsert handlers repeat the same source and table, so a change to one needs
 * checking in the others.
 */
using System.Web;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Core.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ExtensionMethods;
using PriviNia.Core;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.shared;
using System.Data.SqlClient;
using PriviNia.Core.ApiClient;

namespace Velrilin.Attachments.Vista.ap.v2.inv_batches.@add
{
    public class Handler : BatchAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "AP Entry", "APHB", "ap/2/data/inv_batches")
        {
        }
    }
}
