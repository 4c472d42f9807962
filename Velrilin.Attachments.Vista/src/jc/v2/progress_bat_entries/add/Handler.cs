/*
 * Adds one entry to a progress batch. The constructor binds the base add handler to the JCPP entry
 * table, the jc/2/data/progress_bat_entries cache path and the JCProgress form.
 * BeforeBatchEntryAction overrides a base hook to fill that form: it copies the batch month and
 * the input's Job and Ticket into batch columns and mirrors the transaction type into Source. It
 * gives actual units, actual date and percent complete a default only where the caller left them
 * unset.
 */
using FluentValidation;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using GnetLogger;
using GnetLogger.Models;
using Velrilin.Core;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.shared;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.jc.v2.progress_bat_entries.@add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "JCPP", "jc/2/data/progress_bat_entries", "JCProgress", null, false)
        {
        }
        protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            form.SetProperty("Mth", batchEntryConfig.Mth.ToString(), transaction);
            // Job is written to both the Job and pJob columns, so the two always carry the same
            // value from the input.
            form.SetProperty((int)BatchColumns.Job, inputJObject.Value<string>("Job"), transaction);
            form.SetProperty((int)BatchColumns.pJob, inputJObject.Value<string>("Job"), transaction);
            // Source is copied from whatever JCTransType holds on the form at this point, so it
            // reflects the form's state before this hook and not any later change.
            form.SetProperty((int)BatchColumns.Source, form.GetProperty((int)BatchColumns.JCTransType).Value, transaction);
            // Read as a nullable int, so an input without Ticket sets the column to null instead
            // of throwing.
            form.SetProperty((int)BatchColumns.Ticket, inputJObject.Value<int?>("Ticket"), transaction);

            // Each default applies only to an unset property, so caller-supplied values win; the
            // date default is the server's local time when the hook runs.
            form.ApplyDefaultValueIfNotSet("ActualUnits", 0m, transaction);
            form.ApplyDefaultValueIfNotSet("ActualDate", DateTime.Now, transaction);
            form.ApplyDefaultValueIfNotSet("ProgressCmplt", 0m, transaction);

            form.SetAllFormPropertiesToActive();

            // The hook always reports success.
            return Task.FromResult(new BaseEventReturn { Success = true });
        }
    }
}
