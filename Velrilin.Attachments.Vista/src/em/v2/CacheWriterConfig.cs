/*
 * Describes the settings for the vista/em/2 cache writer. Each endpoint gets its own nested class
 * holding one Enable flag, whose description names the source tables behind that endpoint. The Api
 * class gathers one titled property per endpoint, typed as the nested class of the same name. The
 * class extends ConfigBase, and its constructor fills every Api property with a new instance, so
 * each endpoint section exists from the start while its Enable flag keeps the bool default of
 * false. Adding an endpoint takes three matching edits: the nested class, its Api property, and
 * its entry in the constructor; skipping the last leaves that property null.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.ConfigModels;

namespace Velrilin.Attachments.Vista.em.v2
{
    public class CacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// All 29 Api properties are assigned in this initializer; any property left out of it
        /// would stay null until something else set it, and reading its Enable flag through
        /// ApiConfig would then find no object.
        /// </summary>
        public CacheWriterConfig()
        {
            ApiConfig = new Api
            {
                categories = new categories(),
                company_parameters = new company_parameters(),
                component_transfers = new component_transfers(),
                component_types = new component_types(),
                cost_codes = new cost_codes(),
                cost_types = new cost_types(),
                departments = new departments(),
                equipment = new equipment(),
                equipment_parts = new equipment_parts(),
                equipment_warranties = new equipment_warranties(),
                fuel_batch_entries = new fuel_batch_entries(),
                fuel_batches = new fuel_batches(),
                job_templates = new job_templates(),
                location_transfers = new location_transfers(),
                locations = new locations(),
                meter_batch_entries = new meter_batch_entries(),
                meter_batches = new meter_batches(),
                meter_readings = new meter_readings(),
                rev_breakdown_codes = new rev_breakdown_codes(),
                rev_category_rates = new rev_category_rates(),
                rev_codes = new rev_codes(),
                rev_equipment_rates = new rev_equipment_rates(),
                rev_templates = new rev_templates(),
                shops = new shops(),
                std_maint_groups = new std_maint_groups(),
                usage_rules = new usage_rules(),
                usage_batches = new usage_batches(),
                usage_batch_entries = new usage_batch_entries(),
                work_orders = new work_orders()
            };
        }

        /// <summary>
        /// Root of the endpoint settings; the title is the path prefix that every endpoint
        /// description below repeats as prefix plus endpoint name, for example vista/em/2 plus
        /// shops gives vista/em/2/shops.
        /// </summary>
        [TitleAttribute("vista/em/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Every endpoint class has this shape: a single Enable flag, false until set, whose
        /// description lists the source tables, then an arrow, then the endpoint path.
        /// </summary>
        public class categories
        {
            [DescriptionAttribute("EMCM, and EMRR -> vista/em/2/categories")]
            public bool Enable { get; set; }
        }

        public class company_parameters
        {
            [DescriptionAttribute("EMCO, EMPB, and HQCompanyProcess -> vista/em/2/company_parameters")]
            public bool Enable { get; set; }
        }

        public class component_transfers
        {
            [DescriptionAttribute("EMHC -> vista/em/2/component_transfers")]
            public bool Enable { get; set; }
        }

        public class component_types
        {
            [DescriptionAttribute("EMTY -> vista/em/2/component_types")]
            public bool Enable { get; set; }
        }

        public class cost_codes
        {
            [DescriptionAttribute("EMCC, and EMCX -> vista/em/2/cost_codes")]
            public bool Enable { get; set; }
        }

        public class cost_types
        {
            [DescriptionAttribute("EMCT -> vista/em/2/cost_types")]
            public bool Enable { get; set; }
        }

        public class departments
        {
            [DescriptionAttribute("EMDM, EMDG, EMDO, EMDE and EMDL -> vista/em/2/departments")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// The equipment description lists EMEP, which equipment_parts below also names as its only
        /// table, so the two endpoints draw on a shared table.
        /// </summary>
        public class equipment
        {
            [DescriptionAttribute("EMEM, and EMEP -> vista/em/2/equipment")]
            public bool Enable { get; set; }
        }

        public class equipment_parts
        {
            [DescriptionAttribute("EMEP -> vista/em/2/equipment_parts")]
            public bool Enable { get; set; }
        }

        public class equipment_warranties
        {
            [DescriptionAttribute("EMWF -> vista/em/2/equipment_warranties")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// EMBF is given as the source table for fuel, meter and usage batch entries alike, and
        /// HQBC likewise for all three batch endpoints, so these descriptions do not tell the three
        /// families apart by table.
        /// </summary>
        public class fuel_batch_entries
        {
            [DescriptionAttribute("EMBF -> vista/em/2/fuel_batch_entries")]
            public bool Enable { get; set; }
        }

        public class fuel_batches
        {
            [DescriptionAttribute("HQBC -> vista/em/2/fuel_batches")]
            public bool Enable { get; set; }
        }

        public class job_templates
        {
            [DescriptionAttribute("EMJT -> vista/em/2/job_templates")]
            public bool Enable { get; set; }
        }

        public class location_transfers
        {
            [DescriptionAttribute("EMLocationHistory, EMLocationHistoryAttach -> vista/em/2/location_transfers")]
            public bool Enable { get; set; }
        }

        public class locations
        {
            [DescriptionAttribute("EMLM -> vista/em/2/locations")]
            public bool Enable { get; set; }
        }

        #region rev

        /// <summary>
        /// The rev region groups the revenue endpoints; the #region directive only folds code in
        /// the editor and has no effect on the settings themselves.
        /// </summary>
        public class rev_breakdown_codes
        {
            [DescriptionAttribute("EMRT -> vista/em/2/rev_breakdown_codes")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// EMRR is also named by categories above, so these two endpoint descriptions share a
        /// source table.
        /// </summary>
        public class rev_category_rates
        {
            [DescriptionAttribute("EMRR, EMBG -> vista/em/2/rev_category_rates")]
            public bool Enable { get; set; }
        }

        public class rev_codes
        {
            [DescriptionAttribute("EMRC -> vista/em/2/rev_codes")]
            public bool Enable { get; set; }
        }

        public class rev_equipment_rates
        {
            [DescriptionAttribute("EMRH, EMBE -> vista/em/2/rev_equipment_rates")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Together with departments, this is one of the two endpoints that name five source
        /// tables.
        /// </summary>
        public class rev_templates
        {
            [DescriptionAttribute("EMTH, EMTC, EMTD, EMTE, EMTF -> vista/em/2/rev_templates")]
            public bool Enable { get; set; }
        }

        #endregion rev

        public class shops
        {
            [DescriptionAttribute("EMSX -> vista/em/2/shops")]
            public bool Enable { get; set; }
        }

        public class std_maint_groups
        {
            [DescriptionAttribute("EMSH, EMSL -> vista/em/2/std_maint_groups")]
            public bool Enable { get; set; }
        }

        public class usage_rules
        {
            [DescriptionAttribute("EMUR, EMUD -> vista/em/2/usage_rules")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// The meter and usage batch classes are declared after usage_rules rather than in the
        /// alphabetical run above; where a nested class sits in the file has no bearing on how Api
        /// or the constructor refer to it.
        /// </summary>
        public class meter_batches
        {
            [DescriptionAttribute("HQBC -> vista/em/2/meter_batches")]
            public bool Enable { get; set; }
        }

        public class meter_batch_entries
        {
            [DescriptionAttribute("EMBF -> vista/em/2/meter_batch_entries")]
            public bool Enable { get; set; }
        }
        public class meter_readings
        {
            [DescriptionAttribute("EMMR -> vista/em/2/meter_readings")]
            public bool Enable { get; set; }
        }

        public class usage_batches
        {
            [DescriptionAttribute("HQBC -> vista/em/2/usage_batches")]
            public bool Enable { get; set; }
        }

        public class usage_batch_entries
        {
            [DescriptionAttribute("EMBF -> vista/em/2/usage_batch_entries")]
            public bool Enable { get; set; }
        }

        public class work_orders
        {
            [DescriptionAttribute("EMWH, EMWI, EMWP -> vista/em/2/work_orders")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Holds one property per endpoint; the Title text is the label attached to each, and it
        /// need not match the property name, as with equipment_warranties titled Warranties or
        /// location_transfers titled Location Transfer.
        /// </summary>
        public class Api
        {
            [Title("Categories")]
            public categories categories { get; set; }

            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }

            [Title("Component Transfers")]
            public component_transfers component_transfers { get; set; }

            [Title("Component Types")]
            public component_types component_types { get; set; }

            [Title("Cost Codes")]
            public cost_codes cost_codes { get; set; }

            [Title("Cost Types")]
            public cost_types cost_types { get; set; }

            [Title("Departments")]
            public departments departments { get; set; }

            [Title("Equipment")]
            public equipment equipment { get; set; }

            [Title("Equipment Parts")]
            public equipment_parts equipment_parts { get; set; }

            /// <summary>
            /// Declaration order here differs slightly from the constructor, with fuel_batches
            /// ahead of equipment_warranties; the constructor assigns by name, so the two orders do
            /// not have to agree.
            /// </summary>
            [Title("Fuel Batches")]
            public fuel_batches fuel_batches { get; set; }

            [Title("Warranties")]
            public equipment_warranties equipment_warranties { get; set; }

            [Title("Fuel Batch Entries")]
            public fuel_batch_entries fuel_batch_entries { get; set; }

            [Title("Job Templates")]
            public job_templates job_templates { get; set; }

            [Title("Location Transfer")]
            public location_transfers location_transfers { get; set; }

            [Title("Locations")]
            public locations locations { get; set; }

            [Title("Meter Batch Entries Table")]
            public meter_batch_entries meter_batch_entries { get; set; }

            [Title("Meter Batches Table")]
            public meter_batches meter_batches { get; set; }

            [Title("Meter Readings Table")]
            public meter_readings meter_readings { get; set; }

            #region rev
            [Title("Revenue Breakdown Codes")]
            public rev_breakdown_codes rev_breakdown_codes { get; set; }

            [Title("Revenue Rates By Category")]
            public rev_category_rates rev_category_rates { get; set; }

            [Title("Revenue Codes")]
            public rev_codes rev_codes { get; set; }

            [Title("Revenue Rates By Equipment")]
            public rev_equipment_rates rev_equipment_rates { get; set; }

            [Title("Revenue Template")]
            public rev_templates rev_templates { get; set; }
            #endregion rev

            [Title("Shops")]
            public shops shops { get; set; }

            [Title("Standard Maintenance Groups")]
            public std_maint_groups std_maint_groups { get; set; }

            [Title("Usage Rules Table")]
            public usage_rules usage_rules { get; set; }

            [Title("Usage Batches")]
            public usage_batches usage_batches { get; set; }

            [Title("Usage Batch Entries")]
            public usage_batch_entries usage_batch_entries { get; set; }

            [Title("Work Orders")]
            public work_orders work_orders { get; set; }
        }
    }
}
