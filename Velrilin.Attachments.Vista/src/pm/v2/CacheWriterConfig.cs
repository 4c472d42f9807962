/*
 * Describes which cache writers under the vista/pm/2 path are switched on. Each nested section
 * class holds one Enable flag, and its Description text names the sources that feed that target
 * path. The Api class groups every section under a single titled property. The constructor builds
 * each section up front, so a new config can be read without null checks.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.pm.v2
{
    public class CacheWriterConfig
        : ConfigBase
    {
        public CacheWriterConfig()
        {
            // Every section is created here, so ApiConfig and all of its members are non-null on a
            // fresh instance. Enable is a plain bool and defaults to false, so each writer stays
            // off until configuration sets it.
            ApiConfig = new Api()
            {
                appd_change_orders = new appd_change_orders(),
                company_parameters = new company_parameters(),
                doc_types = new doc_types(),
                pend_change_orders = new pend_change_orders(),
                status_codes = new status_codes(),
                subcontracts = new subcontracts(),
                imp_est_materials = new imp_est_materials() 
            };
        }

        /// <summary>
        /// The Title attribute labels this group in the config schema with the API path it
        /// configures.
        /// </summary>
        [Title("vista/pm/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Each section class wraps a single Enable flag. The class name matches both the Api
        /// property name and the last segment of the target path in its Description.
        /// </summary>
        public class appd_change_orders
        {
            [Description("PMOH, PMOI, PMOL -> vista/pm/2/appd_change_orders")]
            public bool Enable { get; set; }
        }

        public class company_parameters
        {
            [Description("PMCO -> vista/pm/2/company_parameters")]
            public bool Enable { get; set; }
        }

        public class doc_types
        {
            [Description("PMDT -> vista/pm/2/doc_types")]
            public bool Enable { get; set; }
        }

        public class pend_change_orders
        {
            [Description("PMOP, PMOI, PMOL, PMOM, PMOA -> vista/pm/2/pend_change_orders")]
            public bool Enable { get; set; }
        }

        public class status_codes
        {
            [Description("PMSC -> vista/pm/2/status_codes")]
            public bool Enable { get; set; }
        }

        public class subcontracts
        {
            [Description("SLHDPM, PMSL, SLITPM -> vista/pm/2/subcontracts")]
            public bool Enable { get; set; }
        }

        public class imp_est_materials
        {
            [Description("PMWM -> vista/pm/2/imp_est_materials")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// Each property carries a readable Title and holds the section whose Enable flag controls
        /// one writer.
        /// </summary>
        public class Api
        {
            [Title("Approved Change Orders")]
            public appd_change_orders appd_change_orders { get; set; }

            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }

            [Title("Doc Types")]
            public doc_types doc_types { get; set; }

            [Title("Pending Change Orders")]
            public pend_change_orders pend_change_orders { get; set; }

            [Title("Status Codes")]
            public status_codes status_codes { get; set; }

            [Title("Subcontracts")]
            public subcontracts subcontracts { get; set; }

            [Title("Import Estimate Materials")]
            public imp_est_materials imp_est_materials { get; set; }
        }
    }
}
