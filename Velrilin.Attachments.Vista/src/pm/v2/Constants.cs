/*
 * Route strings, form names and table names for the vista/pm/2 API, with one nested class per
 * resource. A resource class gives its object cache endpoint, sometimes a CacheChanges path under
 * CacheChangesRoot, and the form and table names it needs. An inner Action class lists routes
 * formed as the object cache endpoint plus one segment, e.g. pend_change_orders plus /add_line.
 * Because these values are const, each one is copied into referencing assemblies at compile time,
 * so those assemblies must be rebuilt to see an edit here.
 */
namespace Velrilin.Attachments.Vista.pm.v2
{
    #region current_endpoints

    public static class Constants
    {
        public const string ApiRoot = "vista/pm/2";
        public const string CacheWriterName = "vista/pm/2 Cache Writer";
        public const string ActionProcessorName = "vista/pm/2 Action Processor";
        /// <summary>
        /// Each CacheChanges path in this class starts with this text, e.g. pm/2/data/contracts.
        /// Unlike ApiRoot, it has no vista/ prefix.
        /// </summary>
        public const string CacheChangesRoot = "pm/2/data";
        /// <summary>
        /// The line item form name is the master form name plus Items, and the estimate form name
        /// is the master form name plus ItemsDetail.
        /// </summary>
        public static class appd_change_orders
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/appd_change_orders";
            public const string CacheChanges = "pm/2/data/appd_change_orders";
            public const string MasterFormName = "PMACOS";
            public const string LineItemFormName = "PMACOSItems";
            public const string EstimateFormName = "PMACOSItemsDetail";
            public static class Action
            {
                public const string AddEndpoint = "vista/pm/2/appd_change_orders/add";
                public const string AddLineEndpoint = "vista/pm/2/appd_change_orders/add_line";
                public const string ChangeEndpoint = "vista/pm/2/appd_change_orders/change";
                public const string ChangeLineEndpoint = "vista/pm/2/appd_change_orders/change_line";
                public const string ChangeEstimateEndpoint = "vista/pm/2/appd_change_orders/change_estimate";
                public const string RemoveEstimateEndpoint = "vista/pm/2/appd_change_orders/remove_estimate";
                public const string RemoveLineEndpoint = "vista/pm/2/appd_change_orders/remove_line";
                public const string RemoveEndpoint = "vista/pm/2/appd_change_orders/remove";
            }
        }

        /// <summary>
        /// Declares no Action class or CacheChanges path, only the cache endpoint and form and
        /// table names. doc_types, imp_est_materials and status_codes have the same shape.
        /// </summary>
        public static class company_parameters
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/company_parameters";
            public const string FormName= "PMCompany";
            public const string TableName = "PMCO";
        }

        public static class contracts
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/contracts";
            public const string CacheChanges = "pm/2/data/contracts";
            /// <summary>
            /// HeaderFormName and MasterFormName hold the same string, so code using either one
            /// reaches the same form.
            /// </summary>
            public const string HeaderFormName = "JCCM";
            public const string ItemFormName = "JCCI";
            public const string MasterFormName = "JCCM";
            public static class Action
            {
                public const string AddEndpoint = "vista/pm/2/contracts/add";
            }
        }

        public static class doc_types
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/doc_types";
            public const string FormName=  "PMDocTypes";
            public const string TableName = "PMDT";
        }

        public static class imp_est_materials
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/imp_est_materials";
            public const string FormName = "PMImportEditMatls";
            public const string TableName = "PMWM";
        }

        /// <summary>
        /// Five form names cover the master, line item, estimate purchase detail, markup and add-on
        /// levels. Only the master level has a table name here.
        /// </summary>
        public static class pend_change_orders
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/pend_change_orders";
            public const string CacheChanges = "pm/2/data/pend_change_orders";
            public const string MasterFormName = "PMPCOS";
            public const string MasterTableName = "PMOP";
            public const string LineItemFormName = "PMPCOSItems";
            public const string EstimatePurchaseDetailFormName = "PMPCOSItemsDetail";
            public const string MarkupFormName = "PMPCOSItemsMarkups";
			public const string AddOnFormName = "PMPCOSItemsAddons";
			public static class Action
            {
                public const string AddEndpoint = "vista/pm/2/pend_change_orders/add";
                public const string AddLineEndpoint = "vista/pm/2/pend_change_orders/add_line";
                /// <summary>
                /// The _v2 estimate routes are separate constants beside add_estimate and
                /// change_estimate, so each pair names two distinct routes.
                /// </summary>
                public const string AddEstimateEndpoint = "vista/pm/2/pend_change_orders/add_estimate";
                public const string AddEstimateV2Endpoint = "vista/pm/2/pend_change_orders/add_estimate_v2";
                public const string ChangeEndpoint = "vista/pm/2/pend_change_orders/change";
                public const string ChangeLineEndpoint = "vista/pm/2/pend_change_orders/change_line";
                public const string ChangeEstimateEndpoint = "vista/pm/2/pend_change_orders/change_estimate";
                public const string ChangeEstimateV2Endpoint = "vista/pm/2/pend_change_orders/change_estimate_v2";
                public const string RemoveEndpoint = "vista/pm/2/pend_change_orders/remove";
                public const string RemoveLineEndpoint = "vista/pm/2/pend_change_orders/remove_line";
                public const string RemoveEstimateEndpoint = "vista/pm/2/pend_change_orders/remove_estimate";
                /// <summary>
                /// refresh_cache and refresh_many appear with the same segment names under
                /// subcontracts and ud_table_data, differing only in the resource path before them.
                /// </summary>
                public const string RefreshCacheEndpoint = "vista/pm/2/pend_change_orders/refresh_cache";
                public const string RefreshManyEndpoint = "vista/pm/2/pend_change_orders/refresh_many";
            }
        }

        public static class project_phases
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/project_phases";
            public const string CacheChanges = "pm/2/data/project_phases";
            public static class Action
            {
                public const string AddEndpoint = "vista/pm/2/project_phases/add";
                /// <summary>
                /// These form names sit in Action rather than on the resource class, so callers
                /// write project_phases.Action.ProjectPhaseForm.
                /// </summary>
                public const string ProjectPhaseForm = "PMProjectPhases";
                public const string ProjectPhaseCostTypesForm = "PMCostTypes";
			}
        }

        /// <summary>
        /// Among the resources here that have an Action class, projects is the only one with no
        /// CacheChanges path; it has form and table names next to its add route.
        /// </summary>
        public static class projects
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/projects";
            public const string FormName = "PMProjects";
            public const string TableName = "JCJMPM";
            public static class Action
            {
                public const string AddEndpoint = "vista/pm/2/projects/add";
            }
        }

        public static class status_codes
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/status_codes";
            public const string FormName = "PMStatusCodes";
            public const string TableName = "PMSC";
        }



		public static class subcontracts
        {
            public const string ObjectCacheEndpoint = "vista/pm/2/subcontracts";
            public const string CacheChanges = "pm/2/data/subcontracts";
			public const string FormName = "PMSLItems";
            public const string TableName = "PMSL";
            public static class Action
            {
                /// <summary>
                /// The route segment is chg_non-intfc_item rather than add, so the constant name
                /// and its route text differ.
                /// </summary>
                public const string AddEndpoint= "vista/pm/2/subcontracts/chg_non-intfc_item";
                public const string RefreshCacheEndpoint = "vista/pm/2/subcontracts/refresh_cache";
                public const string RefreshManyEndpoint = "vista/pm/2/subcontracts/refresh_many";
            }
        }

    }
    #endregion
}
