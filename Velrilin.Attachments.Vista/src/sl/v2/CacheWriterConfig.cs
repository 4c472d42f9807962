/*
 * Defines the settings tree for the version-2 subcontract ledger cache endpoints. Each endpoint
 * has its own small class with an Enable switch, and all of them are grouped under Api, which is
 * exposed through ApiConfig. The Title and Description attributes carry the labels and the
 * source-to-endpoint notes that the config schema shows. The subcontracts group also holds a
 * MthClosed filter; by their descriptions, the change_orders and compliances caches are filtered
 * by that same value.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Vista.sl.v2 {
    public class CacheWriterConfig: ConfigBase {
        public CacheWriterConfig() {
            // The constructor fills all nine Api slots, so reading ApiConfig.addons.Enable or any
            // sibling right after construction does not hit null. A new endpoint class needs a
            // line here as well as a property on Api. Because bool defaults to false, every cache
            // starts disabled until configured.
            this.ApiConfig = new Api() {
                addons = new addons(),
                change_orders = new change_orders(),
                co_batch_entries = new co_batch_entries(),
                co_batches = new co_batches(),
                company_parameters = new company_parameters(),
                compliances = new compliances(),
                sl_batch_entries = new sl_batch_entries(),
                sl_batches = new sl_batches(),
                subcontracts = new subcontracts()
              };
        }

        /// <summary>
        /// This title is the endpoint prefix that every Description below repeats before its own
        /// suffix.
        /// </summary>
        [Title("vista/sl/2")]
        public Api ApiConfig { get; set; }

        #region Api Config 

        public class addons
        {
            [Description("SLAD -> vista/sl/2/addons") ]
            public bool Enable { get; set; }

        }

        public class change_orders
        {
            [Description("SLCD -> vista/sl/2/change_orders Note: This data cache is filtered by the MthClosed value on subcontracts.")]
            public bool Enable { get; set; }

            public bool BasedOnSubcontracts { get; set; }
        }

        public class co_batches
        {
            /// <summary>
            /// co_batches and sl_batches name the same source, told apart only by the Source value
            /// quoted in each description.
            /// </summary>
            [Description("HQBC WHERE Source = 'SL Change' -> vista/sl/2/co_batches")]

            public bool Enable { get; set; }
        }

        public class co_batch_entries
        {
            [Description("SLCB -> vista/sl/2/co_batch_entries")]
            public bool Enable { get; set; }

        }

        public class company_parameters
        {
            [Description("SLCO -> vista/sl/2/company_parameters")]
            public bool Enable { get; set; }

        }

        public class compliances
        {
            [Description("SLCD -> vista/sl/2/compliances Note: This data cache is filtered by the MthClosed value on subcontracts.")]
            public bool Enable { get; set; }

        }

        public class sl_batch_entries
        {
            [Description("SLHB -> vista/sl/2/sl_batch_entries")]
            public bool Enable { get; set; }

        }

        public class sl_batches
        {
            [Description("HQBC WHERE Source = 'SL Entry' -> vista/sl/2/sl_batches")]
            public bool Enable { get; set; }

        }

        public class subcontracts
        {
            [Description("SLHD, SLInExclusions, SLIT -> vista/sl/2/subcontracts")]

            public bool Enable { get; set; }

            /// <summary>
            /// The value is kept as plain text. Nothing in this class parses it or checks that the
            /// day part is 01, so it is stored exactly as entered.
            /// </summary>
            [Description("MthClosed Filter - Enter the MthClosed value to use in filtering historical data. Ex 2018-01-01.  The Day part must be '01’.  All records with an MthClosed greater than the date provided or with a null MthClosed will be maintained in the Velrilin Network Cache. If this setting is left blank then all records will be included.")]
            public string MthClosed { get; set; }

        }

        /// <summary>
        /// Each property name matches its class name and the endpoint suffix in that class's
        /// Description, and Title gives the human label.
        /// </summary>
        public class Api
        {
            [Title("Add-Ons")]
            public addons addons { get; set; }

            [Title("Change Orders")]
            public change_orders change_orders { get; set; }

            [Title("Change Order Batches")]
            public co_batches co_batches { get; set; }

            [Title("Change Order Batch Entries")]
            public co_batch_entries co_batch_entries { get; set; }

            [Title("Company Parameters")]
            public company_parameters company_parameters { get; set; }

            [Title("Compliances")]
            public compliances compliances { get; set; }

            [Title("Subcontract Ledger Batch Entries")]
            public sl_batch_entries sl_batch_entries { get; set; }

            [Title("Subcontract Ledger Batches")]
            public sl_batches sl_batches { get; set; }

            [Title("Subcontracts")]
            public subcontracts subcontracts { get; set; }


        }



        #endregion
    }
}
