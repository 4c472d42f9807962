/*
 * Registers the batch-add action for AR receipt batches by configuring the shared batch-add base
 * with source "AR Receipt", table ARBH and cache path "ar/2/data/batches"; the base does the work.
 */
#region ---Using Directives---

using System;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.dm.v2.attachments.@add;

#endregion

namespace Velrilin.Attachments.Vista.ar.v2.batches.add_receipt;
public class AddReceiptBatch : BatchAddHandlerBase
{
    public AddReceiptBatch(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext, "AR Receipt", "ARBH", "ar/2/data/batches")
    {
    }
}
