/*
 * Hosts the payroll v2 queued-action service for the Vista attachment by routing named data-object
 * actions to handler types. The constructor makes one call to RegisterHandlerForDataObjectAction
 * for each supported action, twenty in all. Each call pairs a handler type with an action key of
 * the form "vista/pr/2/<resource>/<action>" and a QueuedActionHandlerConfig. Whether queued events
 * for that action are processed comes from a matching Enable_* flag under Config.ApiConfig. The
 * base class uses the two generic arguments as this service's own settings type and the shared
 * system settings type.
 */
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2;
using Velrilin.Attachments.Vista.pr.v2.employee_daily_time.@add;
using Velrilin.Attachments.Vista.pr.v2.employee_daily_time.change;
using Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs.change;
using Velrilin.Attachments.Vista.pr.v2.employees.add_adtnl_direct_dep;
using Velrilin.Attachments.Vista.pr.v2.employees.change;
using Velrilin.Attachments.Vista.pr.v2.employees.chg_adtnl_direct_dep;
using Velrilin.Attachments.Vista.pr.v2.employees.rem_adtnl_direct_dep;
using Velrilin.Attachments.Vista.pr.v2.leave_batch_entries.add;
using Velrilin.Attachments.Vista.pr.v2.leave_batches.add;
using Velrilin.Attachments.Vista.pr.v2.time_batch_entries.add;
using Velrilin.Attachments.Vista.pr.v2.time_batch_entries.add_job;
using Velrilin.Attachments.Vista.pr.v2.time_batches.lock_;
using Velrilin.Attachments.Vista.pr.v2.time_batches.unlock;
using Velrilin.Attachments.Vista.pr.v2.time_batches.upsert;
using Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period;
using System.Threading;

namespace Velrilin.Attachments.Vista.pr.v2
{
    /// <summary>
    /// Registers the class with the service runner under the same text held by ServiceName, naming
    /// ActionProcessorConfig as the settings type and ViewpointSystemConfig as the system settings
    /// type. The same two types close the generic base class, so the Config read in the constructor
    /// is typed as ActionProcessorConfig.
    /// </summary>
    [ServiceRunner("vista/pr/2 Action Processor", typeof(ActionProcessorConfig), typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiService<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Public name of the service, exposed as a constant so other code can refer to it without
        /// repeating the literal.
        /// </summary>
        public const string ServiceName = "vista/pr/2 Action Processor";

        /// <summary>
        /// Passes the job context and cancellation token to the base class before the body runs.
        /// Only after that does the body read this.Config, so every flag is taken from whatever the
        /// base constructor left in place. Each ProcessQueuedEvent value is a bool evaluated once,
        /// at the moment its registration call is made. Registration order in the body follows no
        /// dependency between actions. The action key string, not the handler's namespace, is what
        /// selects the handler. For example, the handler in the employee_daily_time.add namespace
        /// is registered under "vista/pr/2/employee_daily_times/add". A handler in the
        /// employee_dedn_liabs.change namespace is registered under
        /// "vista/pr/2/employee_dedn_liabs/change". Adding an action therefore means choosing a
        /// key, picking a handler type and naming the config flag that switches it on.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken) : base(jobContext, cancellationToken)
        {
            // Each registration builds its flag the same way: the null-conditional chain
            // Config?.ApiConfig?.<Section>?.<Flag> yields null as soon as any link is missing, and
            // "?? false" turns that null into false. Worked case for this line: if
            // Config.ApiConfig.TimeBatches is null, the chain yields null and ProcessQueuedEvent
            // becomes false, so cancel events are not processed. If TimeBatches exists and
            // Enable_cancel is true, ProcessQueuedEvent becomes true. A missing config section
            // therefore disables its actions rather than throwing. Several actions share one
            // section and differ only by flag. For example, TimeBatches also holds Enable_add,
            // Enable_upsert, Enable_lock and Enable_unlock, so each can be switched on or off
            // alone. The Enable_add flag is reused across sections: TimeBatchEntries.Enable_add
            // governs only "time_batch_entries/add", while TimeBatches.Enable_add governs
            // "time_batches/add".
            RegisterHandlerForDataObjectAction<pr.v2.time_batches.cancel.PrTimeBatchesCancel>("vista/pr/2/time_batches/cancel", new QueuedActionHandlerConfig()
            {
                // enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.TimeBatches?.Enable_cancel ?? false,
            });

            // Refresh pay period
            RegisterHandlerForDataObjectAction<pr.v2.pay_sequences.refresh_pay_period.Handler>("vista/pr/2/pay_sequences/refresh_pay_period", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.PaySequences?.Enable_refresh_pay_period ?? false,
            });

            // Create time batch
            RegisterHandlerForDataObjectAction<pr.v2.time_batches.add.Handler>("vista/pr/2/time_batches/add", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.TimeBatches?.Enable_add ?? false,
            });

            // Time Batch Add Job
            RegisterHandlerForDataObjectAction<pr.v2.time_batch_entries.add_job.Handler>("vista/pr/2/time_batch_entries/add_job", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.TimeBatchEntries?.Enable_add_job ?? false,
            });
            // Time Batch Add 
            RegisterHandlerForDataObjectAction<pr.v2.time_batch_entries.add.AddTimeBatchEntry>("vista/pr/2/time_batch_entries/add", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.TimeBatchEntries?.Enable_add ?? false,
            });

            // New Employee Add
            RegisterHandlerForDataObjectAction<pr.v2.employees.add.Handler>("vista/pr/2/employees/add", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.Employees?.Enable_add_employee ?? false,
            });
            // Employee Change
            RegisterHandlerForDataObjectAction<pr.v2.employees.change.Handler>("vista/pr/2/employees/change", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.Employees?.Enable_change_employee ?? false,
            });

            // Employee Add additional Direct Denosit

            RegisterHandlerForDataObjectAction<pr.v2.employees.add_adtnl_direct_dep.PrEmployeesAddAdtnlDirectDepHandler>("vista/pr/2/employees/add_adtnl_direct_dep", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.Employees?.Enable_add_additional_direct_deposit ?? false,
            });

            // Employee Change additional Direct Denosit
            RegisterHandlerForDataObjectAction<pr.v2.employees.chg_adtnl_direct_dep.ChangeAdtnlDirectDepHandler>("vista/pr/2/employees/chg_adtnl_direct_dep", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.Employees?.Enable_change_additional_direct_deposit ?? false,
            });
            // Employee Remove additional Direct Denosit
            RegisterHandlerForDataObjectAction<pr.v2.employees.rem_adtnl_direct_dep.RemoveAdditionalDirectDepositsHandler>("vista/pr/2/employees/rem_adtnl_direct_dep", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.Employees?.Enable_remove_additional_direct_deposits ?? false,
            });
            // Employee Add Employee dedn liab
            RegisterHandlerForDataObjectAction<pr.v2.employee_dedn_liabs.add.AddEmployeeDednLiabsHandler>("vista/pr/2/employee_dedn_liabs/add", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.EmployeeDednLiabs?.Enable_add_employee_dedn_liabs ?? false,
            });
            // Add Employee Daily Time
            RegisterHandlerForDataObjectAction<pr.v2.employee_daily_time.add.Handler>("vista/pr/2/employee_daily_times/add", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.EmployeeDailyTimes?.Enable_add_employee_daily_times ?? false,
            });
            // Change Employee Daily Time
            RegisterHandlerForDataObjectAction<pr.v2.employee_daily_time.change.Handler>("vista/pr/2/employee_daily_times/change", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.EmployeeDailyTimes?.Enable_change_employee_daily_times ?? false,
            });

            // Employee Initialize To HR 

            RegisterHandlerForDataObjectAction<pr.v2.employees.initialize_to_hr.Handler>("vista/pr/2/employees/initialize_to_hr", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.Employees?.Enable_initialize_to_hr_employee ?? false,
            });
            // Leave batches
            RegisterHandlerForDataObjectAction<pr.v2.leave_batches.add.Handler>("vista/pr/2/leave_batches/add", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.LeaveBatches?.Enable_add_leave_batches ?? false,
            });
            // Leave batch  Entries
            RegisterHandlerForDataObjectAction<pr.v2.leave_batch_entries.add.Handler>("vista/pr/2/leave_batch_entries/add", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.LeaveBatchEntries?.Enable_add ?? false,
            });
            // Upsert Time Batches

            RegisterHandlerForDataObjectAction<pr.v2.time_batches.upsert.TimeBatchesUpsertHandler>("vista/pr/2/time_batches/upsert", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.TimeBatches?.Enable_upsert ?? false,
            });
            // Change Employee dedn liab

            RegisterHandlerForDataObjectAction<pr.v2.employee_dedn_liabs.change.ChangeEmployeeDednsLiabHandler>("vista/pr/2/employee_dedn_liabs/change", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.EmployeeDednLiabs?.Enable_change_employee_dedn_liabs ?? false,
            });
            // Time batch lock

            RegisterHandlerForDataObjectAction<Velrilin.Attachments.Vista.pr.v2.time_batches.lock_.PrTimeBatchesLock>("vista/pr/2/time_batches/lock", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.TimeBatches?.Enable_lock ?? false,
            });
            // Time Batch unlock

            RegisterHandlerForDataObjectAction<Velrilin.Attachments.Vista.pr.v2.time_batches.unlock.PrTimeBatchesUnlock>("vista/pr/2/time_batches/unlock", new QueuedActionHandlerConfig()
            {
                //enable/disable based on config.
                ProcessQueuedEvent = this.Config?.ApiConfig?.TimeBatches?.Enable_unlock ?? false,
            });
        }
    }
}
