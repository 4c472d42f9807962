/*
 * Holds the switches that decide which IC actions the processor acts on, one boolean per action
 * pointer, grouped under ApiConfig.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1
{
    public class IcActionProcessorConfig : QueuedActionHandlerServiceConfigV2
    {
        /// <summary>
        /// Fills every section up front, so a fresh config has all three flags present and false,
        /// meaning every action is off until enabled.
        /// </summary>
        public IcActionProcessorConfig()
        {
            ApiConfig = new Api
            {
                InventoryTransactions = new InventoryTransactions(),
                JobRequisitions = new JobRequisitions(),
                InventoryItems = new InventoryItems()
            };
        }

        [Title("spectrum/ic/1")]
        public Api ApiConfig { get; set; }

        public class Api
        {
           
            [Title("Inventory Transactions")]
            public InventoryTransactions InventoryTransactions { get; set; }

            [Title("JobRequisitions")]
            public JobRequisitions JobRequisitions { get; set; }
            [Title("Inventory Items")]
            public InventoryItems InventoryItems { get; set; }
        }
        public class InventoryTransactions
        {
            [Description("spectrum/ic/1/inv_transactions/upsert")]
            public bool Enable_Upsert { get; set; }
        }
        /// <summary>
        /// JobRequisitions and InventoryItems both name their flag Enable_add, so only the
        /// containing type tells them apart.
        /// </summary>
        public class JobRequisitions
        {
            [Description("spectrum/ic/1/job_requisitions/add")]
            public bool Enable_add { get; set; }
        }
        public class InventoryItems
        {
            [Description("spectrum/ic/1/inventory_items/add")]
            public bool Enable_add { get; set; }
        }

    }
}
