/*
 * String table for the jc/2 module, with lowercase snake-case class names. It holds root names,
 * then one static class per resource with its ObjectCacheEndpoint and CacheChanges path and, where
 * present, form names, table names and an Action class of route strings. Each route is written out
 * in full, so a change to ApiRoot or CacheChangesRoot must be made in every class; for example,
 * jobs.Action.AddEndpoint is ApiRoot plus "/jobs/add". Several segments differ from their class
 * names and several classes share a table name, so read each value from its member rather than
 * deriving it.
 */
namespace Velrilin.Attachments.Vista.jc.v2
{
    public static class Constants
    {
        public const string ApiRoot = "vista/jc/2";
        public const string CacheWriterName = "vista/jc/2 Cache Writer";
        /// <summary>
        /// Formed as ApiRoot followed by " Action Processor", just as CacheWriterName is ApiRoot
        /// followed by " Cache Writer".
        /// </summary>
        public const string ActionProcessorName = "vista/jc/2 Action Processor";
        public const string CacheChangesRoot = "jc/2/data";

        /// <summary>
        /// Progress batches have add and post actions and no form or table names.
        /// </summary>
        public static class progress_batches
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/progress_batches";
            public const string CacheChanges = "jc/2/data/progress_batches";
            public class Action
            {
                public const string AddEndpoint = "vista/jc/2/progress_batches/add";
                /// <summary>
                /// Unlike the const members here, PostEndpoint is a static field. It is read from
                /// this class at run time instead of being copied into callers at compile time, and
                /// it cannot be used where a constant expression is required, such as a switch case
                /// label or an attribute argument.
                /// </summary>
                public static string PostEndpoint = "vista/jc/2/progress_batches/post";
            }
        }
        /// <summary>
        /// Progress batch entries add a form name and a table name to their cache routes, and have
        /// a single add action.
        /// </summary>
        public static class progress_bat_entries 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/progress_bat_entries";
            public const string CacheChanges = "jc/2/data/progress_bat_entries";
            public const string FormName = "JCProgress";
            public const string TableName = "JCPP";
            public class Action
            {
                public const string AddEndpoint = "vista/jc/2/progress_bat_entries/add";

            }
        }
        /// <summary>
        /// Projection batch entries have change and change_many actions, with no add or remove.
        /// </summary>
        public static class proj_bat_entries 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/proj_bat_entries";
            public const string CacheChanges = "jc/2/data/proj_bat_entries";
            public const string FormName = "JCProjection";
            public const string TableName = "JCPB";
            public class Action
            {
                public const string ChangeEndpoint = "vista/jc/2/proj_bat_entries/change";
                public const string ChangeManyEndpoint = "vista/jc/2/proj_bat_entries/change_many";
            }
        }
        /// <summary>
        /// Projection batches have add and post actions, matching progress_batches.
        /// </summary>
        public static class proj_batches 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/proj_batches";
            public const string CacheChanges = "jc/2/data/proj_batches";
            public class Action
            {
                public const string AddEndpoint = "vista/jc/2/proj_batches/add";
                public const string PostEndpoint = "vista/jc/2/proj_batches/post";
            }
        }

        /// <summary>
        /// Job costs have only refresh actions. RefreshCacheEndpoint ends in refresh_cache and
        /// RefreshCacheManyEndpoint ends in refresh_many, so the member names do not mirror the
        /// segments.
        /// </summary>
        public static class job_costs
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/job_costs";
            public const string CacheChanges = "jc/2/data/job_costs";
            public class Action
            {
                public const string RefreshCacheEndpoint = "vista/jc/2/job_costs/refresh_cache" ;
                public const string RefreshCacheManyEndpoint = "vista/jc/2/job_costs/refresh_many";
            }
        }

        public static class budget_codes
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/budget_codes";
            public const string CacheChanges = "jc/2/data/budget_codes";
        }
        /// <summary>
        /// Change orders carry three form names, for header, item and item phase detail. They also
        /// have the largest action set: add, change, remove and replace at order level, plus
        /// refresh_cache, and add, change and remove at both line and line-phase level, where each
        /// of those verbs also has a _many form.
        /// </summary>
        public static class change_orders
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/change_orders";
            public const string CacheChanges = "jc/2/data/change_orders";
            public const string HeaderFormName = "JCOH";
            public const string ItemFormName = "JCOI";
            public const string ItemPhaseDetailFormName = "JCOD";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/change_orders/add" ;
                public const string AddLineEndpoint = "vista/jc/2/change_orders/add_line";
                public const string AddLineManyEndpoint = "vista/jc/2/change_orders/add_line_many";
                public const string ChangeEndpoint = "vista/jc/2/change_orders/change";
                /// <summary>
                /// Segments abbreviate the verbs, change to chg and remove to rem, and the many
                /// forms shorten phase to phs; for example, RemoveLinePhaseManyEndpoint ends in
                /// rem_line_phs_many.
                /// </summary>
                public const string ChangeLineEndpoint = "vista/jc/2/change_orders/chg_line";
                public const string ChangeManyLineEndpoint = "vista/jc/2/change_orders/chg_line_many";
                /// <summary>
                /// These two members drop the Endpoint suffix that the other members of this Action
                /// class use.
                /// </summary>
                public const string ChgLinePhase = "vista/jc/2/change_orders/chg_line_phase";
                public const string ChgLinePhsMany = "vista/jc/2/change_orders/chg_line_phs_many";
                public const string RefreshCacheEndpoint = "vista/jc/2/change_orders/refresh_cache";
                public const string ReplaceEndpoint = "vista/jc/2/change_orders/replace";
                public const string RemoveLineEndpoint = "vista/jc/2/change_orders/rem_line";
                public const string RemoveEndpoint = "vista/jc/2/change_orders/remove";
                public const string RemoveLineManyEndpoint = "vista/jc/2/change_orders/rem_line_many";
                public const string AddLinePhaseEndpoint = "vista/jc/2/change_orders/add_line_phase";
                public const string AddLinePhaseManyEndpoint = "vista/jc/2/change_orders/add_line_phs_many";
                public const string RemoveLinePhaseEndpoint = "vista/jc/2/change_orders/rem_line_phase";
                public const string RemoveLinePhaseManyEndpoint = "vista/jc/2/change_orders/rem_line_phs_many";

            }
        }
        public static class company_parameters
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/company_parameters";
            public const string CacheChanges = "jc/2/data/company_parameters";
        }
        /// <summary>
        /// The class is contract_close_batch, but its segment is contract_cls_batches.
        /// </summary>
        public static class contract_close_batch 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/contract_cls_batches";
            public const string CacheChanges = "jc/2/data/contract_cls_batches";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/contract_cls_batches/add";
            }
        }
        /// <summary>
        /// Holds the same two strings as contract_cls_entries below, which also adds a table, a
        /// form and an add action, so either class yields identical cache routes.
        /// </summary>
        public static class contract_close_batch_entries 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/contract_cls_entries";
            public const string CacheChanges = "jc/2/data/contract_cls_entries";
        }
        public static class contract_cls_entries
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/contract_cls_entries";
            public const string CacheChanges = "jc/2/data/contract_cls_entries";
            public const string TableName = "JCXB";

            public const string FormName = "JCCMClose";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/contract_cls_entries/add";
            }
        }
        /// <summary>
        /// Contract headers have a cache endpoint only, with no CacheChanges path.
        /// </summary>
        public static class contract_headers
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/contract_headers";
        }
        /// <summary>
        /// Contracts have header and item form names plus add, change, add_line, chg_line,
        /// next_contract and two refresh actions.
        /// </summary>
        public static class contracts
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/contracts";
            public const string CacheChanges = "jc/2/data/contracts";
            public const string HeaderFormName = "JCCM";
            public const string ItemFormName = "JCCI";
            /// <summary>
            /// MasterFormName holds the same value as ItemFormName, not HeaderFormName.
            /// </summary>
            public const string MasterFormName = "JCCI";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/contracts/add";
                public const string ChangeEndpoint = "vista/jc/2/contracts/change";
                public const string AddLineEndpoint = "vista/jc/2/contracts/add_line";
                public const string NextContractEndpoint = "vista/jc/2/contracts/next_contract";
                public const string ChgLineContractEndpoint = "vista/jc/2/contracts/chg_line";
                public const string RefreshCacheEndpoint = "vista/jc/2/contracts/refresh_cache";
                public const string RefreshManyEndpoint = "vista/jc/2/contracts/refresh_many";

            }
        }
        /// <summary>
        /// Cost adjustment entries share their form name and table name with cost_adj_batches, and
        /// have add and add_many actions.
        /// </summary>
        public static class cost_adj_bat_entries
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/cost_adj_bat_entries";
            public const string CacheChanges = "jc/2/data/cost_adj_bat_entries";
            public const string FormName = "JCCOSTADJ";
            public const string TableName = "JCCB";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/cost_adj_bat_entries/add";
                public const string AddManyEndpoint = "vista/jc/2/cost_adj_bat_entries/add_many";
            }
        }
        /// <summary>
        /// Besides a form name and a table name, this class names a Source string and a batch-clear
        /// procedure, and its actions are add, upsert, post and cancel.
        /// </summary>
        public static class cost_adj_batches
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/cost_adj_batches";
            public const string CacheChanges = "jc/2/data/cost_adj_batches";
            public const string FormName = "JCCOSTADJ";
            public const string Source = "JC CostAdj";
            public const string BatchClearProcName = "bspJCBatchDelete";
            public const string TableName = "JCCB";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/cost_adj_batches/add";
                public const string UpsertEndpoint = "vista/jc/2/cost_adj_batches/upsert";
                public const string PostEndpoint = "vista/jc/2/cost_adj_batches/post";
                public const string CancelEndpoint = "vista/jc/2/cost_adj_batches/cancel";
            }
        }
        /// <summary>
        /// Cost detail has refresh actions only, for a single item and for many.
        /// </summary>
        public static class cost_detail
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/cost_detail";
            public const string CacheChanges = "jc/2/data/cost_detail";
            public static class Action
            {
                public const string RefreshCacheEndpoint = "vista/jc/2/cost_detail/refresh_cache";
                public const string RefreshManyEndpoint = "vista/jc/2/cost_detail/refresh_many";
            }
        }
        /// <summary>
        /// Unlike cost_detail, the period variant has only refresh_cache, with no many form.
        /// </summary>
        public static class cost_detail_period
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/cost_detail_period";
            public const string CacheChanges = "jc/2/data/cost_detail_period";
            public static class Action
            {
                public const string RefreshCacheEndpoint = "vista/jc/2/cost_detail_period/refresh_cache";
            }
        }
        
        public static class cost_types
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/cost_types";
            public const string CacheChanges = "jc/2/data/cost_types";
        }
        public static class departments
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/departments";
            public const string CacheChanges = "jc/2/data/departments";
        }
        public static class fixed_rate_templates
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/fixed_rate_templates";
            public const string CacheChanges = "jc/2/data/fixed_rate_templates";
        }
        public static class insurance_templates
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/insurance_templates";
            public const string CacheChanges = "jc/2/data/insurance_templates";
        }
        /// <summary>
        /// Job phases: add, change, change_cost_type and refresh each have a many form, while
        /// upsert and remove do not.
        /// </summary>
        public static class job_phases
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/job_phases" ;
            public const string CacheChanges = "jc/2/data/job_phases";
            public static class Action 
            {
                public const string UpsertEndpoint = "vista/jc/2/job_phases/upsert";
                public const string AddEndpoint = "vista/jc/2/job_phases/add";
                public const string AddManyEndpoint = "vista/jc/2/job_phases/add_many";
                public const string ChangeEndpoint = "vista/jc/2/job_phases/change";
                public const string ChangeManyEndpoint = "vista/jc/2/job_phases/change_many";
                public const string ChangeCostTypeEndpoint = "vista/jc/2/job_phases/change_cost_type";
                /// <summary>
                /// The many form shortens change_cost_type to chg_cost_type_many.
                /// </summary>
                public const string ChgCostTypeManyEndpoint = "vista/jc/2/job_phases/chg_cost_type_many";
                public const string RemoveEndpoint = "vista/jc/2/job_phases/remove";
                public const string RefreshCacheEndpoint = "vista/jc/2/job_phases/refresh_cache";
                public const string RefreshManyEndpoint = "vista/jc/2/job_phases/refresh_many";

                // Named after Batch Forms
                public const string JobPhaseForm = "JCJP";
                /// <summary>
                /// These two form names sit in the Action class beside the routes, but they are
                /// plain names with no ApiRoot prefix.
                /// </summary>
                public const string JobPhaseCostTypesForm = "JCJPCostTypes";
            }

        }
        /// <summary>
        /// Jobs have a master form name plus add, change, next_job and qry_job_costs actions.
        /// </summary>
        public static class jobs 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/jobs";
            public const string CacheChanges = "jc/2/data/jobs";
            public const string MasterFormName = "JCJM";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/jobs/add";
                public const string ChangeEndpoint = "vista/jc/2/jobs/change";
                public const string NextJobEndpoint = "vista/jc/2/jobs/next_job";
                public const string QueryJobCostsEndpoint = "vista/jc/2/jobs/qry_job_costs";

            }
        }
        public static class liability_templates
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/liability_templates";
            public const string CacheChanges = "jc/2/data/liability_templates";
        }
        /// <summary>
        /// Material use entries share their table name with the cost adjustment classes, and add a
        /// form name and one add action.
        /// </summary>
        public static class mat_use_bat_entries 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/mat_use_bat_entries";
            public const string CacheChanges = "jc/2/data/mat_use_bat_entries";
            public const string MasterFormName = "JCMatUse";
            public const string TableName = "JCCB";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/mat_use_bat_entries/add";
            }
        }
        /// <summary>
        /// Material use batches have a Source string beside the table name, plus add and post
        /// actions. Unlike cost_adj_batches, they define no form name, procedure, upsert or cancel.
        /// </summary>
        public static class mat_use_batches 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/mat_use_batches";
            public const string CacheChanges = "jc/2/data/mat_use_batches";
            public const string TableName = "JCCB";
            public const string Source = "JC MatUse";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/mat_use_batches/add";
                public const string PostEndpoint = "vista/jc/2/mat_use_batches/post";
            }
        }
        public static class metric_conversions
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/metric_conversions";
            public const string CacheChanges = "jc/2/data/metric_conversions";
        }
        /// <summary>
        /// Original estimates have add, change and remove, plus change_many and both refresh forms;
        /// only change has a many variant among the edit verbs.
        /// </summary>
        public static class original_estimates
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/original_estimates";
            public const string CacheChanges = "jc/2/data/original_estimates";
            public static class Action
            {
                public const string AddEndpoint = "vista/jc/2/original_estimates/add";
                public const string ChangeEndpoint = "vista/jc/2/original_estimates/change";
                public const string RemoveEndpoint = "vista/jc/2/original_estimates/remove";
                public const string ChangeManyEndpoint = "vista/jc/2/original_estimates/change_many";
                public const string RefreshCacheEndpoint = "vista/jc/2/original_estimates/refresh_cache";
                public const string RefreshManyEndpoint = "vista/jc/2/original_estimates/refresh_many";
            }
        }

        /// <summary>
        /// Phases, like most of the classes that follow, have only cache routes.
        /// </summary>
        public static class phases 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/phases";
            public const string CacheChanges = "jc/2/data/phases";
        }
        public static class project_managers 
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/project_managers";
            public const string CacheChanges = "jc/2/data/project_managers";
        }
        public static class projection_notes
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/projection_notes";
            public const string CacheChanges = "jc/2/data/projection_notes";
        }
        public static class std_item_codes
        {
            public const string ObjectCacheEndpoint = "vista/jc/2/std_item_codes";
            public const string CacheChanges = "jc/2/data/std_item_codes";
        }

    }
}
