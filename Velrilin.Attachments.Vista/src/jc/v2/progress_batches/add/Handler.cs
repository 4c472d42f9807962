/*
 * Registers the add action for progress batches. It only passes fixed arguments to
 * BatchAddHandlerBase: the 'JC Progres' source, the JCPP table and the jc/2/data/progress_batches
 * cache path. It adds no behavior of its own.
 */
using FluentValidation;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using GnetLogger.Models;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.jc.v2.progress_bat_entries;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data.SqlClient;
using System.Net.Http;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;

namespace Velrilin.Attachments.Vista.jc.v2.progress_batches.@add
{
    public class Handler : BatchAddHandlerBase
    {
        /// <summary>
        /// The same 'JC Progres' value is the Source that the progress batch reader filters HQBC on
        /// and that the post handler hands to BatchOperations.
        /// </summary>
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "JC Progres", "JCPP", "jc/2/data/progress_batches") { }

    }
}
