/*
 * Binds every vista/jc/2 action route to a handler type and an on/off flag for queued processing,
 * all inside the constructor of one service-runner class. Each registration builds a
 * QueuedActionHandlerConfig whose ProcessQueuedEvent comes from the chain
 * Config?.ApiConfig?.<section>?.Enable_<x> ?? false. If the config object, the API section or the
 * entity section is null, that route's queued processing is off instead of the constructor
 * throwing. Most routes ending in _many or refresh_many reuse a single-item handler type wrapped
 * in ManyActionHandler<T> and have their own flag. Nothing is registered outside the constructor,
 * and the config is read only once the base constructor has returned.
 */
using Velrilin.Attachments.Vista.jc.v2.original_estimates.remove;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.change_orders.add;
using Velrilin.Attachments.Vista.jc.v2.change_orders.add_line;
using Velrilin.Attachments.Vista.jc.v2.change_orders.add_line_phase;
using Velrilin.Attachments.Vista.jc.v2.change_orders.change;
using Velrilin.Attachments.Vista.jc.v2.change_orders.chg_line;
using Velrilin.Attachments.Vista.jc.v2.change_orders.chg_line_phase;
using Velrilin.Attachments.Vista.jc.v2.change_orders.refresh_cache;
using Velrilin.Attachments.Vista.jc.v2.change_orders.remove;
using Velrilin.Attachments.Vista.jc.v2.change_orders.remove_line;
using Velrilin.Attachments.Vista.jc.v2.change_orders.remove_line_phase;
using Velrilin.Attachments.Vista.jc.v2.change_orders.replace;
using Velrilin.Attachments.Vista.jc.v2.contract_close_batch.add;
using Velrilin.Attachments.Vista.jc.v2.contract_cls_entries.add;
using Velrilin.Attachments.Vista.jc.v2.contracts.add;
using Velrilin.Attachments.Vista.jc.v2.contracts.add_line;
using Velrilin.Attachments.Vista.jc.v2.contracts.change;
using Velrilin.Attachments.Vista.jc.v2.contracts.chg_line;
using Velrilin.Attachments.Vista.jc.v2.contracts.next_contract;
using Velrilin.Attachments.Vista.jc.v2.contracts.refresh_cache;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_bat_entries.add;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.add;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.cancel;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.post;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_batches.upsert;
using Velrilin.Attachments.Vista.jc.v2.cost_detail.refresh_cache;
using Velrilin.Attachments.Vista.jc.v2.cost_detail_period.refresh_cache;
using Velrilin.Attachments.Vista.jc.v2.job_costs.refresh_cache;
using Velrilin.Attachments.Vista.jc.v2.job_phases.add;
using Velrilin.Attachments.Vista.jc.v2.job_phases.change;
using Velrilin.Attachments.Vista.jc.v2.job_phases.change_cost_type;
using Velrilin.Attachments.Vista.jc.v2.job_phases.refresh_cache;
using Velrilin.Attachments.Vista.jc.v2.job_phases.remove;
using Velrilin.Attachments.Vista.jc.v2.job_phases.upsert;
using Velrilin.Attachments.Vista.jc.v2.jobs.add;
using Velrilin.Attachments.Vista.jc.v2.jobs.change;
using Velrilin.Attachments.Vista.jc.v2.jobs.next_job;
using Velrilin.Attachments.Vista.jc.v2.jobs.qry_job_cost;
using Velrilin.Attachments.Vista.jc.v2.mat_use_bat_entries.add;
using Velrilin.Attachments.Vista.jc.v2.mat_use_batches.add;
using Velrilin.Attachments.Vista.jc.v2.mat_use_batches.post;
using Velrilin.Attachments.Vista.jc.v2.original_estimates.add;
using Velrilin.Attachments.Vista.jc.v2.original_estimates.change;
using Velrilin.Attachments.Vista.jc.v2.original_estimates.refresh_cache;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change_many;
using Velrilin.Attachments.Vista.jc.v2.proj_batches.add;
using Velrilin.Attachments.Vista.jc.v2.proj_batches.post;
using Velrilin.Attachments.Vista.jc.v2.progress_bat_entries.add;
using Velrilin.Attachments.Vista.jc.v2.progress_batches.add;
using Velrilin.Attachments.Vista.jc.v2.progress_batches.post;

namespace Velrilin.Attachments.Vista.jc.v2
{
    /// <summary>
    /// The attribute names the service through the ServiceName constant. It lists the same two
    /// config types the base class takes as generic arguments; the ActionProcessorConfig side
    /// supplies the per-route Enable_ flags read in the constructor.
    /// </summary>
    [ServiceRunner(ServiceName,
        typeof(ActionProcessorConfig),
        typeof(ViewpointSystemConfig))]
    public class ActionProcessor : QueuedActionHandlerApiServiceV2<ActionProcessorConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// This must stay a const, because C# attribute arguments have to be compile-time constants
        /// and the ServiceRunner attribute above reads it.
        /// </summary>
        public const string ServiceName = @"vista/jc/2 Action Processor";
        /// <summary>
        /// Hands the job context and cancellation token straight to the base class, then runs every
        /// route registration once. The ?. chains below tolerate Config, or any section under
        /// ApiConfig, being null when this code runs.
        /// </summary>
        public ActionProcessor(IServiceJobContext jobContext, CancellationToken cancellationToken)
            : base(jobContext, cancellationToken)
        {
            // Batch add route for cost adjustment batch entries. It wraps the same Handler type
            // that the single add route registered near the end binds. Its flag, Enable_add_many,
            // sits in the lower-case cost_adj_bat_entries section, so batch adds can be switched
            // on without Enable_add.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<jc.v2.cost_adj_bat_entries.add.Handler>>(
                @"vista/jc/2/cost_adj_bat_entries/add_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.cost_adj_bat_entries?.Enable_add_many ?? false
                });


            // UpsertHandler is named bare through the job_phases.upsert using directive. Worked
            // flag example: if ApiConfig.JobPhases is null, the chain stops there and yields null,
            // and ?? turns that into false. Only when the section exists and Enable_upsert is true
            // does ProcessQueuedEvent become true.
            base.RegisterHandlerForDataObjectAction<UpsertHandler>(
                @"vista/jc/2/job_phases/upsert",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_upsert ?? false
                });
            // Many imported namespaces each declare a type called Handler, so a bare Handler would
            // be ambiguous. These registrations qualify it, either fully as here or relative to
            // jc.v2, to pick the job_phases.add one.
            base.RegisterHandlerForDataObjectAction<Velrilin.Attachments.Vista.jc.v2.job_phases.add.Handler>(
                @"vista/jc/2/job_phases/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_add ?? false
                });
            // Every job phase route reads from the single JobPhases section, so a null JobPhases
            // leaves ProcessQueuedEvent false for all of them at once.
            base.RegisterHandlerForDataObjectAction<jc.v2.job_phases.change.Handler>(
                @"vista/jc/2/job_phases/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_change ?? false
                });
            // The batch counterpart of this route, registered further down, shortens the name to
            // chg_cost_type_many and has its own flag, Enable_chg_cost_type_many.
            base.RegisterHandlerForDataObjectAction<Velrilin.Attachments.Vista.jc.v2.job_phases.change_cost_type.Handler>(
                @"vista/jc/2/job_phases/change_cost_type",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_change_cost_type ?? false
                });
            // In this constructor, remove for job phases has no _many route, unlike add, change
            // and change_cost_type.
            base.RegisterHandlerForDataObjectAction<Velrilin.Attachments.Vista.jc.v2.job_phases.remove.Handler>(
                @"vista/jc/2/job_phases/remove",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_remove ?? false
                });
            // RefreshCacheJobPhasesHandler is bound twice: alone here and wrapped for refresh_many
            // on the next registration. Each binding has a separate flag, so enabling one route
            // leaves the other as configured.
            base.RegisterHandlerForDataObjectAction<RefreshCacheJobPhasesHandler>(
                @"vista/jc/2/job_phases/refresh_cache",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_refresh_cache ?? false
                });
            // The refresh_many pattern repeats for original_estimates, contracts, cost_detail and
            // job_costs, each pairing its plain refresh handler with a ManyActionHandler wrapper.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<RefreshCacheJobPhasesHandler>>(
                @"vista/jc/2/job_phases/refresh_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_refresh_many ?? false
                });


            // All change order routes take their flags from ApiConfig.ChangeOrders. Route segments
            // and flag names are paired by hand, one registration at a time, not derived from each
            // other.
            base.RegisterHandlerForDataObjectAction<jc.v2.change_orders.refresh_cache.JcChangeOrdersRefreshCacheHandler>(
                @"vista/jc/2/change_orders/refresh_cache",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_refresh_cache ?? false
                });

            // The route is add, and the flag of the same name under ChangeOrders gates it.
            base.RegisterHandlerForDataObjectAction<jc.v2.change_orders.add.AddChangeOrderHandler>(
                @"vista/jc/2/change_orders/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_add ?? false
                });
            // The single-line add route; the add_line_many registration right after it wraps the
            // same AddLineChangeOrderHandler type.
            base.RegisterHandlerForDataObjectAction<jc.v2.change_orders.add_line.AddLineChangeOrderHandler>(
                @"vista/jc/2/change_orders/add_line",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_add_line ?? false
                });
            // The batch form of add_line. It has its own Enable_add_line_many flag, so single and
            // batch line adds are switched independently.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<jc.v2.change_orders.add_line.AddLineChangeOrderHandler>>(
                @"vista/jc/2/change_orders/add_line_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_add_line_many ?? false
                });
            // ChangeChangeOrderHandler is named with its full namespace; the change_orders.change
            // using directive would also let the bare name resolve.
            base.RegisterHandlerForDataObjectAction<Velrilin.Attachments.Vista.jc.v2.change_orders.change.ChangeChangeOrderHandler>(
                @"vista/jc/2/change_orders/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_change ?? false
                });
            // The single-line change route. Its batch counterpart follows with a flag whose words
            // are in a different order from its route.
            base.RegisterHandlerForDataObjectAction<jc.v2.change_orders.chg_line.ChangeLineChangeOrderHandler>(
                @"vista/jc/2/change_orders/chg_line",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_chg_line ?? false
                });

            // The flag for chg_line_many is Enable_chg_many_line, not a name built from the route
            // text. A search by route name alone will not find the setting that gates it.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<jc.v2.change_orders.chg_line.ChangeLineChangeOrderHandler>>(
                @"vista/jc/2/change_orders/chg_line_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_chg_many_line ?? false
                });
            // The route abbreviates to rem_line while the handler lives in the remove_line
            // namespace. The flag follows the route, as Enable_rem_line.
            base.RegisterHandlerForDataObjectAction<Velrilin.Attachments.Vista.jc.v2.change_orders.remove_line.RemoveChangeOrderLineHandler>(
                @"vista/jc/2/change_orders/rem_line",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_rem_line ?? false
                });
            // The batch form wraps the same RemoveChangeOrderLineHandler and is gated by
            // Enable_rem_line_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<jc.v2.change_orders.remove_line.RemoveChangeOrderLineHandler>>(
                @"vista/jc/2/change_orders/rem_line_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_rem_line_many ?? false
                });

            // Removing a whole change order uses JcChangeOrdersRemoveHandler, a separate type from
            // the line and line-phase removers.
            base.RegisterHandlerForDataObjectAction<jc.v2.change_orders.remove.JcChangeOrdersRemoveHandler>(
                @"vista/jc/2/change_orders/remove",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_remove ?? false
                });

            // AddLinePhaseChangeOrderHandler is named bare, resolved through the
            // change_orders.add_line_phase using directive.
            base.RegisterHandlerForDataObjectAction<AddLinePhaseChangeOrderHandler>(
                @"vista/jc/2/change_orders/add_line_phase",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_add_line_phase ?? false
                });
            // Here the route shortens phase to phs, and the flag keeps that spelling, as
            // Enable_add_line_phs_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<AddLinePhaseChangeOrderHandler>>(
                @"vista/jc/2/change_orders/add_line_phs_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_add_line_phs_many ?? false
                });

            // replace has only a single-item route, gated by Enable_replace.
            base.RegisterHandlerForDataObjectAction<jc.v2.change_orders.replace.ReplaceChangeOrderHandler>(
                @"vista/jc/2/change_orders/replace",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_replace ?? false
                });

            // original_estimates.add resolves relative to the enclosing jc.v2 namespace. All the
            // original estimate flags come from ApiConfig.OriginalEstimates.
            base.RegisterHandlerForDataObjectAction<original_estimates.add.AddOriginalEstimateHandler>(
                @"vista/jc/2/original_estimates/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.OriginalEstimates?.Enable_add ?? false
                });
            // ChangeOriginalEstimateHandler is also wrapped for the change_many route registered
            // near the end, under the same OriginalEstimates section.
            base.RegisterHandlerForDataObjectAction<original_estimates.change.ChangeOriginalEstimateHandler>(
                @"vista/jc/2/original_estimates/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.OriginalEstimates?.Enable_change ?? false
                });
            // Gated by Enable_remove in the OriginalEstimates section.
            base.RegisterHandlerForDataObjectAction<original_estimates.remove.RemoveOriginalEstimateHandler>(
                @"vista/jc/2/original_estimates/remove",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.OriginalEstimates?.Enable_remove ?? false
                });

            // RefreshCacheOriginalEstimatesHandler is named bare through the
            // original_estimates.refresh_cache using directive.
            base.RegisterHandlerForDataObjectAction<RefreshCacheOriginalEstimatesHandler>(
                @"vista/jc/2/original_estimates/refresh_cache",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.OriginalEstimates?.Enable_refresh_cache ?? false
                });
            // The batch refresh for original estimates has its own Enable_refresh_many flag.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<RefreshCacheOriginalEstimatesHandler>>(
                @"vista/jc/2/original_estimates/refresh_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.OriginalEstimates?.Enable_refresh_many ?? false
                });

            // Progress batch flags sit in a lower-case section, progress_batches, unlike the
            // PascalCase sections used for jobs, contracts and change orders.
            base.RegisterHandlerForDataObjectAction<jc.v2.progress_batches.add.Handler>(
                @"vista/jc/2/progress_batches/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.progress_batches?.Enable_add ?? false
                });
            // This is the only route taken from a constant,
            // Constants.progress_batches.Action.PostEndpoint, rather than a literal string.
            // Whatever that constant holds is the route bound to the post handler.
            base.RegisterHandlerForDataObjectAction<jc.v2.progress_batches.post.Handler>(
                Constants.progress_batches.Action.PostEndpoint,
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.progress_batches?.Enable_post ?? false
                });
            // Progress batch entries have their own config section, separate from
            // progress_batches, so batches and their entries are enabled independently.
            base.RegisterHandlerForDataObjectAction<jc.v2.progress_bat_entries.add.Handler>(
                @"vista/jc/2/progress_bat_entries/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.progress_bat_entries?.Enable_add ?? false
                });

            // Contract routes read their flags from ApiConfig.Contracts.
            base.RegisterHandlerForDataObjectAction<contracts.add.Handler>(
                @"vista/jc/2/contracts/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_add ?? false
                });
            // ChangeContractHandler is gated by Contracts.Enable_change.
            base.RegisterHandlerForDataObjectAction<contracts.change.ChangeContractHandler>(
                @"vista/jc/2/contracts/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_change ?? false
                });
            // The single-line add route for contracts; no batch form of it is registered here.
            base.RegisterHandlerForDataObjectAction<contracts.add_line.Handler>(
                @"vista/jc/2/contracts/add_line",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_add_line ?? false
                });
            // NextContractHandler has its own flag, Enable_next_contract, in the Contracts
            // section.
            base.RegisterHandlerForDataObjectAction<contracts.next_contract.NextContractHandler>(
                @"vista/jc/2/contracts/next_contract",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_next_contract ?? false
                });
            // Changing a contract line has only a single-item route here.
            base.RegisterHandlerForDataObjectAction<contracts.chg_line.ChgLineContractsHandler>(
                @"vista/jc/2/contracts/chg_line",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_chg_line ?? false
                });
            // JcContractsRefreshCacheHandler is bound alone here and wrapped for refresh_many on
            // the next registration.
            base.RegisterHandlerForDataObjectAction<contracts.refresh_cache.JcContractsRefreshCacheHandler>(
                @"vista/jc/2/contracts/refresh_cache",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_refresh_cache ?? false
                });
            // Gated by Contracts.Enable_refresh_many, independently of the plain refresh_cache
            // flag.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<contracts.refresh_cache.JcContractsRefreshCacheHandler>>(
                @"vista/jc/2/contracts/refresh_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Contracts?.Enable_refresh_many ?? false
                });
            // Job routes read their flags from ApiConfig.Jobs.
            base.RegisterHandlerForDataObjectAction<jc.v2.jobs.add.Handler>(
                @"vista/jc/2/jobs/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Jobs?.Enable_add ?? false
                });
            // The jc.v2-relative qualification picks the jobs.change Handler out of the several
            // imported types named Handler.
            base.RegisterHandlerForDataObjectAction<jc.v2.jobs.change.Handler>(
                @"vista/jc/2/jobs/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Jobs?.Enable_change ?? false
                });

            // NextJobHandler is gated by Enable_next_job.
            base.RegisterHandlerForDataObjectAction<jc.v2.jobs.next_job.NextJobHandler>(
                @"vista/jc/2/jobs/next_job",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Jobs?.Enable_next_job ?? false
                });
            // The route and flag use the plural qry_job_costs, while the handler's namespace is
            // the singular qry_job_cost.
            base.RegisterHandlerForDataObjectAction<jobs.qry_job_cost.JcJobsQueryJobCostsHandler>(
                @"vista/jc/2/jobs/qry_job_costs",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.Jobs?.Enable_qry_job_costs ?? false
                });
            // Material use batch flags come from ApiConfig.MatUseBatches.
            base.RegisterHandlerForDataObjectAction<mat_use_batches.add.Handler>(
                @"vista/jc/2/mat_use_batches/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.MatUseBatches?.Enable_add ?? false
                });
            // The post route has its own Enable_post flag, separate from Enable_add.
            base.RegisterHandlerForDataObjectAction<mat_use_batches.post.MatUseBatchesPostHandler>(
                @"vista/jc/2/mat_use_batches/post",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.MatUseBatches?.Enable_post ?? false
                });
            // Material use batch entries are gated by their own MatUseBatEntries section, not by
            // MatUseBatches.
            base.RegisterHandlerForDataObjectAction<mat_use_bat_entries.add.Handler>(
                @"vista/jc/2/mat_use_bat_entries/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.MatUseBatEntries?.Enable_add ?? false
                });

            // The cost detail period refresh reads CostDetailPeriod, a different section from
            // CostDetail below.
            base.RegisterHandlerForDataObjectAction<cost_detail_period.refresh_cache.Handler>(
                @"vista/jc/2/cost_detail_period/refresh_cache",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.CostDetailPeriod?.Enable_refresh_cache ?? false
                });

            // The cost detail refresh is bound alone here and wrapped for refresh_many on the next
            // registration.
            base.RegisterHandlerForDataObjectAction<jc.v2.cost_detail.refresh_cache.Handler>(
                @"vista/jc/2/cost_detail/refresh_cache",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.CostDetail?.Enable_refresh_cache ?? false
                });

            // Gated by CostDetail.Enable_refresh_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<jc.v2.cost_detail.refresh_cache.Handler>>(
                @"vista/jc/2/cost_detail/refresh_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.CostDetail?.Enable_refresh_many ?? false
                });

            // The add, upsert, post and cancel routes for cost adjustment batches all read the
            // lower-case cost_adj_batches section.
            base.RegisterHandlerForDataObjectAction<cost_adj_batches.add.Handler>(
                @"vista/jc/2/cost_adj_batches/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.cost_adj_batches?.Enable_add ?? false
                });
            // UpsertCostAdjBatchHandler has its own Enable_upsert flag in the same section.
            base.RegisterHandlerForDataObjectAction<cost_adj_batches.upsert.UpsertCostAdjBatchHandler>(
                @"vista/jc/2/cost_adj_batches/upsert",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.cost_adj_batches?.Enable_upsert ?? false
                });
            // CostAdjBatchesPost is gated by cost_adj_batches.Enable_post.
            base.RegisterHandlerForDataObjectAction<jc.v2.cost_adj_batches.post.CostAdjBatchesPost>(
                @"vista/jc/2/cost_adj_batches/post",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.cost_adj_batches?.Enable_post ?? false
                });
            // CostAdjBatchesCancel is gated by cost_adj_batches.Enable_cancel.
            base.RegisterHandlerForDataObjectAction<jc.v2.cost_adj_batches.cancel.CostAdjBatchesCancel>(
                @"vista/jc/2/cost_adj_batches/cancel",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.cost_adj_batches?.Enable_cancel ?? false
                });
            // The single-item add route for cost adjustment batch entries. It uses the same
            // handler type the add_many route at the top wraps, and both flags sit in the
            // cost_adj_bat_entries section.
            base.RegisterHandlerForDataObjectAction<jc.v2.cost_adj_bat_entries.add.Handler>(
                @"vista/jc/2/cost_adj_bat_entries/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.cost_adj_bat_entries?.Enable_add ?? false
                });

            // Projection batch flags come from the lower-case proj_batches section.
            base.RegisterHandlerForDataObjectAction<proj_batches.add.Handler>(
                @"vista/jc/2/proj_batches/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.proj_batches?.Enable_add ?? false
                });
            // The post route is gated by proj_batches.Enable_post.
            base.RegisterHandlerForDataObjectAction<proj_batches.post.Handler>(
                @"vista/jc/2/proj_batches/post",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.proj_batches?.Enable_post ?? false
                });
            // Projection batch entries use their own proj_bat_entries section.
            base.RegisterHandlerForDataObjectAction<proj_bat_entries.change.Handler>(
                @"vista/jc/2/proj_bat_entries/change",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.proj_bat_entries?.Enable_change ?? false
                });
            // Unlike the other _many routes, change_many binds its own Handler type from the
            // change_many namespace instead of wrapping the change handler in ManyActionHandler.
            base.RegisterHandlerForDataObjectAction<proj_bat_entries.change_many.Handler>(
                @"vista/jc/2/proj_bat_entries/change_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.proj_bat_entries?.Enable_change_many ?? false
                });


            // The route segment is contract_cls_batches, while the handler namespace and the
            // config section are both contract_close_batch.
            base.RegisterHandlerForDataObjectAction<jc.v2.contract_close_batch.add.AddContractCloseBatchHandler>(
                @"vista/jc/2/contract_cls_batches/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.contract_close_batch?.Enable_add ?? false
                });
            // The entries route is gated by its own contract_cls_entries section, separate from
            // the batch section above.
            base.RegisterHandlerForDataObjectAction<jc.v2.contract_cls_entries.add.AddContractCloseBatchEntriesHandler>(
                @"vista/jc/2/contract_cls_entries/add",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.contract_cls_entries?.Enable_add ?? false
                });


            // Registered apart from the other original estimate routes, yet gated by the same
            // OriginalEstimates section, through Enable_change_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<original_estimates.change.ChangeOriginalEstimateHandler>>(
                @"vista/jc/2/original_estimates/change_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.OriginalEstimates?.Enable_change_many ?? false
                });

            // The batch add for job phases wraps the same job_phases.add Handler as the single add
            // route and is gated by JobPhases.Enable_add_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<job_phases.add.Handler>>(
                @"vista/jc/2/job_phases/add_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_add_many ?? false
                });
            // The batch change wraps the job_phases.change Handler and is gated by
            // Enable_change_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<job_phases.change.Handler>>(
                @"vista/jc/2/job_phases/change_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_change_many ?? false
                });
            // The batch cost-type change wraps the change_cost_type Handler under the shortened
            // route name chg_cost_type_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<job_phases.change_cost_type.Handler>>(
                @"vista/jc/2/job_phases/chg_cost_type_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.JobPhases?.Enable_chg_cost_type_many ?? false
                });

            // Removing a single change order line phase, gated by
            // ChangeOrders.Enable_rem_line_phase.
            base.RegisterHandlerForDataObjectAction<
                    jc.v2.change_orders.remove_line_phase.RemoveChangeOrderLinePhaseHandler>(
                @"vista/jc/2/change_orders/rem_line_phase",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_rem_line_phase ?? false
                });

            // The route shortens phase to phs, but the flag spells it out, as
            // Enable_rem_line_phase_many.
            base.RegisterHandlerForDataObjectAction<
                ManyActionHandler<jc.v2.change_orders.remove_line_phase.RemoveChangeOrderLinePhaseHandler>>(
                @"vista/jc/2/change_orders/rem_line_phs_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_rem_line_phase_many ?? false
                });

            // ChangeLinePhaseHandler is gated by ChangeOrders.Enable_chg_line_phase.
            base.RegisterHandlerForDataObjectAction<jc.v2.change_orders.chg_line_phase.ChangeLinePhaseHandler>(
                @"vista/jc/2/change_orders/chg_line_phase",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_chg_line_phase ?? false
                });

            // The batch form wraps ChangeLinePhaseHandler, and its flag keeps the phs spelling, as
            // Enable_chg_line_phs_many.
            base.RegisterHandlerForDataObjectAction<
                ManyActionHandler<jc.v2.change_orders.chg_line_phase.ChangeLinePhaseHandler>>(
                @"vista/jc/2/change_orders/chg_line_phs_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.ChangeOrders?.Enable_chg_line_phs_many ?? false
                });

            // Job cost refresh flags come from the lower-case job_costs section.
            base.RegisterHandlerForDataObjectAction<job_costs.refresh_cache.RefreshCacheJobCostsHandler>(
                @"vista/jc/2/job_costs/refresh_cache",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.job_costs?.Enable_refresh_cache ?? false
                });
            // The last registration: the batch refresh for job costs wraps
            // RefreshCacheJobCostsHandler and is gated by job_costs.Enable_refresh_many.
            base.RegisterHandlerForDataObjectAction<ManyActionHandler<job_costs.refresh_cache.RefreshCacheJobCostsHandler>>(
                @"vista/jc/2/job_costs/refresh_many",
                new QueuedActionHandlerConfig()
                {
                    ProcessQueuedEvent = Config?.ApiConfig?.job_costs?.Enable_refresh_many ?? false
                });
        }


    }
}
