/*
 * Holds the settings for the version 2 cache sections. Its only property, ApiConfig, groups 30
 * sections, and each section is its own nested class. Every section has an Enable flag.
 * cost_detail and cost_detail_period also have two filter settings for historical rows. The Title
 * and Description attributes label each node in the generated settings schema, so any change to
 * them is visible to whoever edits the configuration.
 */
using PriviNia.Core.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2
{
    /// <summary>
    /// The layout is three levels deep: this root, then Api, then one small class per section. This
    /// gives each section its own schema node instead of a flat list of flags.
    /// </summary>
    public class CacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Fills ApiConfig and every section in it with a fresh instance, so a newly built config
        /// has no null section. Each Enable starts as false and each filter starts as null, so a
        /// new config has every section switched off.
        /// </summary>
        public CacheWriterConfig()
        {
            // This initializer must list the same sections as the properties of Api. A property
            // added to Api but not added here stays null on a new config, and code that reads its
            // Enable without a null check would fail.
            ApiConfig = new Api()
            {
                budget_codes = new budget_codes(), change_orders = new change_orders(), company_parameters = new company_parameters(), Contracts = new Contracts(), contract_headers = new contract_headers(), ContractCloseBatch = new ContractCloseBatch(), cost_adj_bat_entries = new cost_adj_bat_entries(), cost_adj_batches = new cost_adj_batches(), cost_detail = new cost_detail(), cost_detail_period = new cost_detail_period(), cost_types = new cost_types(), departments = new departments(), fixed_rate_templates = new fixed_rate_templates(), insurance_templates = new insurance_templates(), JobPhases = new JobPhases(), jobs = new jobs(), liability_templates = new liability_templates(), mat_use_bat_entries = new mat_use_bat_entries(), mat_use_batches = new mat_use_batches(), metric_conversions = new metric_conversions(), original_estimates = new original_estimates(), phases = new phases(), progress_bat_entries = new progress_bat_entries(), progress_batches = new progress_batches(), proj_bat_entries = new proj_bat_entries(), proj_batches = new proj_batches(), project_managers = new project_managers(), std_item_codes = new std_item_codes(), contract_close_batch_entries = new contract_close_batch_entries(), projection_notes = new projection_notes()
            };
        }

        /// <summary>
        /// The title is the path prefix shared by the target paths named in all section
        /// descriptions, which makes it the group heading in the schema.
        /// </summary>
        [PriviNia.Core.ServiceConfigSchema.Attributes.Title("vista/jc/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each section class is a separate type even where the shapes match, so an edit to one
        /// class reaches no other section.
        /// </summary>
        public class budget_codes
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("PMEC -> vista/jc/2/budget_codes")]
            public bool Enable { get; set; }
        }

        public class change_orders
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCOH, JCOI, and JCOD -> vista/jc/2/change_orders")]
            public bool Enable { get; set; }
        }

        public class company_parameters
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCO, and HQCompanyProcess -> vista/jc/2/company_parameters")]
            public bool Enable { get; set; }
        }

        public class Contracts
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCM, and JCCI -> vista/jc/2/contracts")]
            public bool Enable { get; set; }
        }

        public class contract_headers
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCM -> vista/jc/2/contract_headers")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Unlike most sections, the class name here does not match the last part of the target
        /// path in its description. Match sections by the description text, not by the class name.
        /// </summary>
        public class ContractCloseBatch
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HQBC -> vista/jc/2/contract_cls_batches")]
            public bool Enable { get; set; }
        }

        public class cost_adj_bat_entries
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCB -> vista/jc/2/cost_adj_bat_entries")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// cost_adj_batches, mat_use_batches and progress_batches name the same source table in
        /// their descriptions. They differ only in the Source value they filter on.
        /// </summary>
        public class cost_adj_batches
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HQBC where Source = 'JC CostAdj' -> vista/jc/2/cost_adj_batches")]
            public bool Enable { get; set; }
        }

        public class cost_types
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCT -> vista/jc/2/cost_types")]
            public bool Enable { get; set; }
        }

        public class departments
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCDM, JCDC, JCDO, JCDL, and JCDE -> vista/jc/2/departments")]
            public bool Enable { get; set; }
        }

        public class fixed_rate_templates
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCRT, and JCRD -> vista/jc/2/fixed_rate_templates")]
            public bool Enable { get; set; }
        }

        public class insurance_templates
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCTN, and JCTI -> vista/jc/2/insurance_templates")]
            public bool Enable { get; set; }
        }

        public class JobPhases
        {
            /// <summary>
            /// The description names one table with only selected properties taken from it. That
            /// same table is also named in full by original_estimates and projection_notes.
            /// </summary>
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCJP, JCCH (select properties), and JCJPRoles -> vista/jc/2/job_phases")]
            public bool Enable { get; set; }
        }

        public class jobs
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCJM, JCJR and JCJobApprovalProcess -> vista/jc/2/jobs")]
            public bool Enable { get; set; }
        }

        public class liability_templates
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCTH, JCTL and JCTE -> vista/jc/2/liability_templates")]
            public bool Enable { get; set; }
        }

        public class mat_use_batches
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HQBC where Source = 'JC MatUse' -> vista/jc/2/mat_use_batches")]
            public bool Enable { get; set; }
        }

        public class mat_use_bat_entries
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCB -> vista/jc/2/mat_use_bat_entries")]
            public bool Enable { get; set; }
        }

        public class metric_conversions
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCMC -> vista/jc/2/metric_conversions")]
            public bool Enable { get; set; }
        }

        public class original_estimates
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCH -> vista/jc/2/original_estimates")]
            public bool Enable { get; set; }
        }

        public class phases
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCPM, and JCPC -> vista/jc/2/phases")]
            public bool Enable { get; set; }
        }

        public class project_managers
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCPM -> vista/jc/2/project_managers")]
            public bool Enable { get; set; }
        }

        public class std_item_codes
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCSI -> vista/jc/2/std_item_codes")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Of all the sections, only this one and cost_detail_period carry filters besides Enable.
        /// The two declare the same three members with the same attributes, but as separate types
        /// they must be edited together to stay alike.
        /// </summary>
        public class cost_detail
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCD -> vista/jc/2/cost_detail")]
            public bool Enable { get; set; }

            /// <summary>
            /// The value is a plain string, so nothing in this class parses it or checks the
            /// YYYY-MM-01 format. A malformed value is only found by whatever code reads it.
            /// </summary>
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description(@"Mth Filter - Enter the Mth value (Format: YYYY-MM-01) to use in filtering historical data. Ex 2018-01-01:  All records with an Mth greater than or equal to the date provided will be maintained in the Velrilin Network Cache. If this setting is left blank then no records will be included")]
            public string MthFilter { get; set; }

            /// <summary>
            /// The property is nullable, so "no lookback chosen" stays distinct from every
            /// LookbackPeriod member. StringEnumConverter writes and reads the member name instead
            /// of its number, so renaming a LookbackPeriod member changes which JSON values are
            /// accepted.
            /// </summary>
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("This lookback filter takes precedence over the date-based \"Mth Filter\"")]
            [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
            public Vista.shared.data_reader.filters.LookbackPeriod? LookbackPeriodFilter { get; set; }
        }

        /// <summary>
        /// Has the same shape as cost_detail, with its own Enable, MthFilter and
        /// LookbackPeriodFilter. The two sections are set independently of each other.
        /// </summary>
        public class cost_detail_period
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCP -> vista/jc/2/cost_detail_period")]
            public bool Enable { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Description(@"Mth Filter - Enter the Mth value (Format: YYYY-MM-01) to use in filtering historical data. Ex 2018-01-01:  All records with an Mth greater than or equal to the date provided will be maintained in the Velrilin Network Cache. If this setting is left blank then no records will be included")]
            public string MthFilter { get; set; }

            /// <summary>
            /// As in cost_detail, the enum travels by name through StringEnumConverter, and null
            /// means that no lookback period is set.
            /// </summary>
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("This lookback filter takes precedence over the date-based \"Mth Filter\"")]
            [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
            public Vista.shared.data_reader.filters.LookbackPeriod? LookbackPeriodFilter { get; set; }
        }

        public class progress_batches
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HQBC where Source = 'JC Progres' -> vista/jc/2/progress_batches")]
            public bool Enable { get; set; }
        }

        public class progress_bat_entries
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCPP -> vista/jc/2/progress_bat_entries")]
            public bool Enable { get; set; }
        }

        public class proj_bat_entries
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCPB -> vista/jc/2/proj_batches")]
            public bool Enable { get; set; }
        }

        public class proj_batches
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("HQBC -> vista/jc/2/proj_bat_entries")]
            public bool Enable { get; set; }
        }

        public class contract_close_batch_entries
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCXB -> vista/jc/2/contract_close_batch_entries")]
            public bool Enable { get; set; }
        }

        public class projection_notes
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Description("JCCH -> vista/jc/2/projection_notes")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Holds one property per section, each with a Title attribute for its display label. Every
        /// property name repeats its type name, and the constructor of the enclosing class fills
        /// all of them.
        /// </summary>
        public class Api
        {
            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Budget Codes")]
            public budget_codes budget_codes { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Change Orders")]
            public change_orders change_orders { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Contracts")]
            public Contracts Contracts { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("contract_headers")]
            public contract_headers contract_headers { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Contract Close Batch")]
            public ContractCloseBatch ContractCloseBatch { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Cost Adjustment Batch Entries")]
            public cost_adj_bat_entries cost_adj_bat_entries { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Cost Adjustment Batches")]
            public cost_adj_batches cost_adj_batches { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Cost Details")]
            public cost_detail cost_detail { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Cost Detail Periods")]
            public cost_detail_period cost_detail_period { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Cost Types")]
            public cost_types cost_types { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Departments")]
            public departments departments { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Fixed Rate Templates")]
            public fixed_rate_templates fixed_rate_templates { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Insurance Templates")]
            public insurance_templates insurance_templates { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Job Phases")]
            public JobPhases JobPhases { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Jobs")]
            public jobs jobs { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Liability Templates")]
            public liability_templates liability_templates { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Material Use Batch Entries")]
            public mat_use_bat_entries mat_use_bat_entries { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Material Use Batches")]
            public mat_use_batches mat_use_batches { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Metric Conversions")]
            public metric_conversions metric_conversions { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Original Estimates")]
            public original_estimates original_estimates { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Phases")]
            public phases phases { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Progress Batch Entries")]
            public progress_bat_entries progress_bat_entries { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Progress Batches")]
            public progress_batches progress_batches { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Projection Batch Entries")]
            public proj_bat_entries proj_bat_entries { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Projection Batches")]
            public proj_batches proj_batches { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Project Managers")]
            public project_managers project_managers { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Standard Item Codes")]
            public std_item_codes std_item_codes { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Contract Close Batch Entries")]
            public contract_close_batch_entries contract_close_batch_entries { get; set; }

            [PriviNia.Core.ServiceConfigSchema.Attributes.Title("Projection Notes")]
            public projection_notes projection_notes { get; set; }
        }
    }
}
