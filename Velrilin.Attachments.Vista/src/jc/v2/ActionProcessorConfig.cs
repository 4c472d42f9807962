/*
 * Holds on/off switches for the vista/jc/2 actions, with one nested class per resource and one
 * bool per action. Every flag carries a Description path of the form vista/jc/2/resource/action,
 * and every group property on Api carries a Title label. ActionProcessorConfig exposes one Api
 * instance through ApiConfig, and its constructor fills every group so a freshly built config has
 * no null groups. Since bool properties default to false and nothing here sets them, every action
 * starts off until something assigns true.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.jc.v2
{
    /// <summary>
    /// Adds one property, ApiConfig, to what QueuedActionHandlerServiceConfigV2 provides; the rest
    /// of the class is nested types that give that property its shape.
    /// </summary>
    public class ActionProcessorConfig
        : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// The Title text equals the shared prefix of every Description path in the nested classes,
        /// so the label and the paths read as one family.
        /// </summary>
        [Title("vista/jc/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Builds the full object tree up front: one Api plus a new instance for each of its
        /// eighteen group properties, so reading ApiConfig.Jobs.Enable_add right after construction
        /// yields false rather than throwing on a null group.
        /// </summary>
        public ActionProcessorConfig()
        {
            // The initializer lists the groups in a different order from Api, which is harmless
            // because each setter is independent; what matters is that every Api property is named
            // here, since any group left out stays null after construction.
            ApiConfig = new Api()
            {
                ChangeOrders = new ChangeOrders(),
                proj_bat_entries = new proj_bat_entries(),
                Contracts = new Contracts(),
                cost_adj_bat_entries = new cost_adj_bat_entries(),
                CostDetail = new cost_detail(),
                CostDetailPeriod = new cost_detail_period(),
                JobPhases = new JobPhases(),
                Jobs = new jobs(),
                MatUseBatEntries = new mat_use_bat_entries(),
                MatUseBatches = new mat_use_batches(),
                OriginalEstimates = new OriginalEstimates(),
                cost_adj_batches = new cost_adj_batches(),
                progress_bat_entries = new progress_bat_entries(),
                progress_batches = new progress_batches(),
                proj_batches = new proj_batches(),
                contract_close_batch = new contract_close_batch(),
                contract_cls_entries = new contract_cls_entries(),
                job_costs = new job_costs(),
            };
        }
        /// <summary>
        /// Ten independent flags; nothing here links them, so enabling add leaves add_many and
        /// upsert off, and each must be set on its own.
        /// </summary>
        public class JobPhases
        {
            [Description("vista/jc/2/job_phases/upsert")]
            public bool Enable_upsert { get; set; }

            [Description("vista/jc/2/job_phases/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/job_phases/add_many")]
            public bool Enable_add_many { get; set; }

            [Description("vista/jc/2/job_phases/change")]
            public bool Enable_change { get; set; }

            [Description("vista/jc/2/job_phases/change_many")]
            public bool Enable_change_many { get; set; }

            [Description("vista/jc/2/job_phases/change_cost_type")]
            public bool Enable_change_cost_type { get; set; }

            /// <summary>
            /// The property name follows the shortened path segment chg_cost_type_many rather than
            /// change_cost_type, so search by the path text when tracing this flag.
            /// </summary>
            [Description("vista/jc/2/job_phases/chg_cost_type_many")]
            public bool Enable_chg_cost_type_many { get; set; }

            [Description("vista/jc/2/job_phases/remove")]
            public bool Enable_remove { get; set; }

            [Description("vista/jc/2/job_phases/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/jc/2/job_phases/refresh_many")]
            public bool Enable_refresh_many { get; set; }

        }
        /// <summary>
        /// Six flags for original estimates; unlike JobPhases there is no add_many or upsert switch
        /// in this group.
        /// </summary>
        public class OriginalEstimates
        {
            [Description("vista/jc/2/original_estimates/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/original_estimates/change")]
            public bool Enable_change { get; set; }

            [Description("vista/jc/2/original_estimates/remove")]
            public bool Enable_remove { get; set; }

            [Description("vista/jc/2/original_estimates/change_many")]
            public bool Enable_change_many { get; set; }

            [Description("vista/jc/2/original_estimates/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/jc/2/original_estimates/refresh_many")]
            public bool Enable_refresh_many { get; set; }

        }
        /// <summary>
        /// The largest group, with seventeen flags covering the change order itself, its lines and
        /// the phases of its lines, each with single and many forms where the path lists them.
        /// </summary>
        public class ChangeOrders
        {
            [Description("vista/jc/2/change_orders/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/change_orders/add_line")]
            public bool Enable_add_line { get; set; }

            [Description("vista/jc/2/change_orders/add_line_many")]
            public bool Enable_add_line_many { get; set; }

            [Description("vista/jc/2/change_orders/change")]
            public bool Enable_change { get; set; }

            [Description("vista/jc/2/change_orders/chg_line")]
            public bool Enable_chg_line { get; set; }

            /// <summary>
            /// Here the property name reads chg_many_line while its path ends in chg_line_many, so
            /// the name and the path segment are not spelled alike; keep both in mind when renaming
            /// either.
            /// </summary>
            [Description("vista/jc/2/change_orders/chg_line_many")]
            public bool Enable_chg_many_line { get; set; }

            [Description("vista/jc/2/change_orders/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/jc/2/change_orders/replace")]
            public bool Enable_replace { get; set; }

            [Description("vista/jc/2/change_orders/rem_line")]
            public bool Enable_rem_line { get; set; }

            [Description("vista/jc/2/change_orders/rem_line_many")]
            public bool Enable_rem_line_many { get; set; }

            [Description("vista/jc/2/change_orders/remove")]
            public bool Enable_remove { get; set; }

            [Description("vista/jc/2/change_orders/add_line_phase")]
            public bool Enable_add_line_phase { get; set; }

            [Description("vista/jc/2/change_orders/add_line_phs_many")]
            public bool Enable_add_line_phs_many { get; set; }

            [Description("vista/jc/2/change_orders/rem_line_phase")]
            public bool Enable_rem_line_phase { get; set; }

            /// <summary>
            /// The property name spells out line_phase_many while the path uses rem_line_phs_many,
            /// another spot where name and path segment differ.
            /// </summary>
            [Description("vista/jc/2/change_orders/rem_line_phs_many")]
            public bool Enable_rem_line_phase_many { get; set; }

            [Description("vista/jc/2/change_orders/chg_line_phase")]
            public bool Enable_chg_line_phase { get; set; }

            [Description("vista/jc/2/change_orders/chg_line_phs_many")]
            public bool Enable_chg_line_phs_many { get; set; }

        }

        /// <summary>
        /// Batch actions and their entry actions live in separate classes, so progress batches and
        /// progress batch entries are switched independently, and enabling post here does nothing
        /// to progress_bat_entries.
        /// </summary>
        public class progress_batches
        {
            [Description("vista/jc/2/progress_batches/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/progress_batches/post")]
            public bool Enable_post { get; set; }
        }
        public class progress_bat_entries
        {
            [Description("vista/jc/2/progress_bat_entries/add")]
            public bool Enable_add { get; set; }
        }
        /// <summary>
        /// Four flags for cost adjustment batches, including cancel, which none of the other batch
        /// groups here offer.
        /// </summary>
        public class cost_adj_batches
        {
            [Description("vista/jc/2/cost_adj_batches/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/cost_adj_batches/upsert")]
            public bool Enable_upsert { get; set; }

            [Description("vista/jc/2/cost_adj_batches/post")]
            public bool Enable_post { get; set; }

            [Description("vista/jc/2/cost_adj_batches/cancel")]
            public bool Enable_cancel { get; set; }
        }
        /// <summary>
        /// Entry-level switches for cost adjustment batches; this is the only entry group here with
        /// an add_many flag.
        /// </summary>
        public class cost_adj_bat_entries
        {
            [Description("vista/jc/2/cost_adj_bat_entries/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/cost_adj_bat_entries/add_many")]
            public bool Enable_add_many { get; set; }
        }
        /// <summary>
        /// Seven flags covering the contract, its lines, next_contract and two refresh actions.
        /// </summary>
        public class Contracts
        {
            [Description("vista/jc/2/contracts/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/contracts/change")]
            public bool Enable_change { get; set; }

            [Description("vista/jc/2/contracts/add_line")]
            public bool Enable_add_line { get; set; }

            [Description("vista/jc/2/contracts/next_contract")]
            public bool Enable_next_contract { get; set; }

            [Description("vista/jc/2/contracts/chg_line")]
            public bool Enable_chg_line { get; set; }

            [Description("vista/jc/2/contracts/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/jc/2/contracts/refresh_many")]
            public bool Enable_refresh_many { get; set; }
        }
        /// <summary>
        /// The class name is lower case while the Api property holding it is Jobs, and its Title is
        /// also Jobs.
        /// </summary>
        public class jobs
        {
            [Description("vista/jc/2/jobs/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/jobs/change")]
            public bool Enable_change { get; set; }

            [Description("vista/jc/2/jobs/next_job")]
            public bool Enable_next_job { get; set; }

            [Description("vista/jc/2/jobs/qry_job_costs")]
            public bool Enable_qry_job_costs { get; set; }
        }
        public class mat_use_batches
        {
            [Description("vista/jc/2/mat_use_batches/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/mat_use_batches/post")]
            public bool Enable_post { get; set; }
        }
        public class mat_use_bat_entries
        {
            [Description("vista/jc/2/mat_use_bat_entries/add")]
            public bool Enable_add { get; set; }
        }
        /// <summary>
        /// Holds only refresh switches, with no add, change or remove flags.
        /// </summary>
        public class cost_detail
        {
            [Description("vista/jc/2/cost_detail/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/jc/2/cost_detail/refresh_many")]
            public bool Enable_refresh_many { get; set; }

        }
        /// <summary>
        /// A single flag; unlike cost_detail there is no refresh_many switch.
        /// </summary>
        public class cost_detail_period
        {
            [Description("vista/jc/2/cost_detail_period/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

        }
        /// <summary>
        /// Shown under the Title Cost Projection Batches on Api, though the class name says proj.
        /// </summary>
        public class proj_batches
        {
            [Description("vista/jc/2/proj_batches/add")]
            public bool Enable_add { get; set; }

            [Description("vista/jc/2/proj_batches/post")]
            public bool Enable_post { get; set; }
        }
        /// <summary>
        /// Entry switches for projection batches allow change and change_many but no add, the
        /// reverse of the other entry groups here.
        /// </summary>
        public class proj_bat_entries
        {
            [Description("vista/jc/2/proj_bat_entries/change")]
            public bool Enable_change { get; set; }

            [Description("vista/jc/2/proj_bat_entries/change_many")]
            public bool Enable_change_many { get; set; }
        }
        /// <summary>
        /// Named in the singular, unlike the other batch groups, and paired with
        /// contract_cls_entries for its entries.
        /// </summary>
        public class contract_close_batch
        {
            [Description("vista/jc/2/contract_close_batch/add")]
            public bool Enable_add { get; set; }
        }
        public class contract_cls_entries
        {
            [Description("vista/jc/2/contract_cls_entries/add")]
            public bool Enable_add { get; set; }
        }

        /// <summary>
        /// Only refresh switches, mirroring the refresh pair on cost_detail.
        /// </summary>
        public class job_costs
        {
            [Description("vista/jc/2/job_costs/refresh_cache")]
            public bool Enable_refresh_cache { get; set; }

            [Description("vista/jc/2/job_costs/refresh_many")]
            public bool Enable_refresh_many { get; set; }

        }



        /// <summary>
        /// Groups the eighteen resource classes; each property's Title gives its display label, and
        /// the property names mix PascalCase and the lower case type names, so the C# name, the
        /// label and the path segment do not always match.
        /// </summary>
        public class Api
        {
            [Title("Jobs")]
            public jobs Jobs { get; set; }
            [Title("Job Phases")]
            public JobPhases JobPhases { get; set; }
            [Title("Change Orders")]
            public ChangeOrders ChangeOrders { get; set; }
            [Title("Contracts")]
            public Contracts Contracts { get; set; }
            [Title("Cost Detail")]
            public cost_detail CostDetail { get; set; }
            [Title("Cost Detail Period")]
            public cost_detail_period CostDetailPeriod { get; set; }
            [Title("Material Use Batch Entries")]
            public mat_use_bat_entries MatUseBatEntries { get; set; }
            [Title("Material Use Batches")]
            public mat_use_batches MatUseBatches { get; set; }
            [Title("Original Estimates")]
            public OriginalEstimates OriginalEstimates { get; set; }
            [Title("Progress Batches")]
            public progress_batches progress_batches { get; set; }
            [Title("Progress Batch Entries")]
            public progress_bat_entries progress_bat_entries { get; set; }
            [Title("Cost Adjustment Batches")]
            public cost_adj_batches cost_adj_batches { get; set; }
            [Title("Cost Adjustment Batch Entries")]
            public cost_adj_bat_entries cost_adj_bat_entries { get; set; }
            [Title("Cost Projection Batches")]
            public proj_batches proj_batches { get; set; }
            [Title("Cost Projection Entries")]
            public proj_bat_entries proj_bat_entries { get; set; }
            [Title("Contract Close Batch")]
            public contract_close_batch contract_close_batch { get; set; }
            [Title("Contract Close Batch Entries")]
            public contract_cls_entries contract_cls_entries { get; set; }

            /// <summary>
            /// Last group both here and in the constructor's initializer; a new group added after
            /// it must also get a new instance in the constructor or it stays null.
            /// </summary>
            [Title("Job Costs")]
            public job_costs job_costs { get; set; }


        }
    }
}
