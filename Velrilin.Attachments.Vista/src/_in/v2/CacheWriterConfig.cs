/*
 * Defines the settings tree for the vista/in/2 cache writer: one ApiConfig holding a nested class
 * per data object, each with a single Enable switch. The constructor fills every branch with a new
 * instance whose Enable defaults to false. A freshly built config therefore has every upload off
 * and no null branches. Each Description names the source tables that feed its pointer.
 * CacheWriter reads these switches to set UploadObject for each of its data readers.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista._in.v2
{
    public class CacheWriterConfig : ConfigBase
    {

        /// <summary>
        /// Creating the branches up front lets CacheWriter reach every Enable property without
        /// hitting null. Because the setters are public, a branch can still be replaced with null,
        /// and CacheWriter then treats that object as disabled.
        /// </summary>
        public CacheWriterConfig()
        {
            ApiConfig=new Api
            {
                bill_of_mats=new bill_of_mats(),
                bill_of_mat_overs=new bill_of_mat_overs(),
                company_parameters=new company_parameters(),
                location_cat_over=new location_cat_over(),
                location_co_cat_over=new location_co_cat_over(),
                location_co_over=new location_co_over(),
                location_groups = new location_groups(),
                location_mats= new location_mats(),
                locations=new locations(),
                transfer_batches=new transfer_batches(),
                adj_batches=new adj_batches(),
                adj_batch_entries=new adj_batch_entries()
            };
        }

        /// <summary>
        /// Holds every per-object switch under the vista/in/2 title.
        /// </summary>
        [Title("vista/in/2")]
        public Api ApiConfig { get; set; }

        /// <summary>
        /// Nested class names are lower case and match the pointer segment they control; for
        /// example, bill_of_mats gates vista/in/2/bill_of_mats.
        /// </summary>
        public class bill_of_mats
        {
            [Description("INBH and INBM -> vista/in/2/bill_of_mats")]
            public bool Enable { get; set; }
        }
        public class bill_of_mat_overs
        {
            [Description("INBL and INBO -> vista/in/2/bill_of_mat_overs")]
            public bool Enable { get; set; }
        }
        public class company_parameters
        {
            /// <summary>
            /// The description records a filter on HQCompanyProcess for Mod = 'IN', in addition to
            /// INCO.
            /// </summary>
            [Description("INCO and HQCompanyProcess WHERE Mod = 'IN' -> vista/in/2/company_parameters")]
            public bool Enable { get; set; }
        }
        public class location_cat_over
        {
            [Description("INLO -> vista/in/2/location_cat_over")]
            public bool Enable { get; set; }
        }
        public class location_co_cat_over
        {
            [Description("INLC -> vista/in/2/location_co_cat_over")]
            public bool Enable { get; set; }
        }
        public class location_co_over
        {
            [Description("INLS -> vista/in/2/location_co_over")]
            public bool Enable { get; set; }
        }
        public class location_groups
        {
            [Description("INLG -> vista/in/2/location_groups")]
            public bool Enable { get; set; }
        }
        public class location_mats
        {
            [Description("INMT and INMU -> vista/in/2/location_mats")]
            public bool Enable { get; set; }
        }
        public class locations
        {
            /// <summary>
            /// The locations pointer draws on three sources, as listed, while most other objects
            /// list one or two tables.
            /// </summary>
            [Description("INLM, and INLocationRole, and INLocationApprovalProcess -> vista/in/2/locations")]
            public bool Enable { get; set; }
        }
        public class transfer_batches
        {
            [Description("INTB -> vista/in/2/transfer_batches")]
            public bool Enable { get; set; }
        }
        /// <summary>
        /// Both adj_batch_entries and adj_batches name INAB as their source, and each feeds its own
        /// pointer.
        /// </summary>
        public class adj_batch_entries
        {
            [Description("INAB -> vista/in/2/adj_batch_entries")]
            public bool Enable { get; set; }
        }
        public class adj_batches
        {
            [Description("INAB -> vista/in/2/adj_batches")]
            public bool Enable { get; set; }
        }

        /// <summary>
        /// Has twelve branches, one for each reader CacheWriter registers. Adding a reader takes a
        /// nested class above, a property here, its creation in the constructor, and a matching
        /// RegisterDataReader call.
        /// </summary>
        public class Api
        {
            /// <summary>
            /// Each property has the same name as its nested type, so inside Api the name refers to
            /// the property.
            /// </summary>
            [Title("Bill Of Materials")] public bill_of_mats bill_of_mats { get; set; }
            [Title("Bill Of Materials Override")] public bill_of_mat_overs bill_of_mat_overs { get; set; }
            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }

            [Title("Location Category Override")]
            public location_cat_over location_cat_over { get; set; }
            [Title("Location Co & Category Override")]
            public location_co_cat_over location_co_cat_over { get; set; }
            [Title("Location Company Override")]
            public location_co_over location_co_over { get; set; }

            [Title("Location Groups")]
            public location_groups location_groups { get; set; }

            [Title("Location Master")]
            public locations locations { get; set; }
            [Title("Location Materials")]
            public location_mats location_mats { get; set; }

            [Title("Transfer Batches")]
            public transfer_batches transfer_batches { get; set; }
            [Title("Adj Batches")] 
            public adj_batches adj_batches { get; set; }
            [Title("Adj Batch Entries")] 
            public adj_batch_entries adj_batch_entries { get; set; }

        }
    }
}
