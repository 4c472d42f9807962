/*
 * Holds the cache writer's switches, one Enable flag per IC data object, each turning on uploading
 * for its registered reader.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1
{
    public class IcCacheWriterConfig : ConfigBase
    {
        /// <summary>
        /// Creates all five sections so every flag exists and starts false; nothing uploads until a
        /// flag is set.
        /// </summary>
        public IcCacheWriterConfig()
        {
            ApiConfig = new Api
            {
                InventoryItemsConfig = new InventoryItemsConfig(),
                JobRequisitionsConfig = new JobRequisitionsConfig(),
                InventoryTransactionsConfig = new InventoryTransactionsConfig(),
                InventoryCategoryConfig = new InventoryCategoryConfig(),
                WarehousesConfig = new WarehousesConfig()
            };
        }

        [Title("spectrum/ic/1")]
        public Api ApiConfig { get; set; }
    }
    /// <summary>
    /// Unlike the processor config, these types sit directly in the namespace and are not nested in
    /// the config class, so this Api is a separate type from IcActionProcessorConfig.Api.
    /// </summary>
    public class Api
    {
        [Title("Inventory Items")]
        public InventoryItemsConfig InventoryItemsConfig { get; set; }

        [Title("Job Requisitions")]
        public JobRequisitionsConfig JobRequisitionsConfig { get; set; }
        [Title("Inventory Transactions")]
        public InventoryTransactionsConfig InventoryTransactionsConfig { get; set; }
        [Title("Warehouses")]
        public WarehousesConfig WarehousesConfig { get; set; }

        [Title("Inventory Category")]
        public InventoryCategoryConfig InventoryCategoryConfig { get; set; }
    }

    /// <summary>
    /// Each Description names the Spectrum source read for the object and the pointer it feeds.
    /// </summary>
    public class InventoryItemsConfig
    {
        [Description("IM_ITEM_MASTER_MC -> spectrum/ic/1/inventory_items")]
        public bool Enable { get; set; }
    }

    /// <summary>
    /// The only object described as built from two sources, a requisition header and a requisition
    /// detail table.
    /// </summary>
    public class JobRequisitionsConfig
    {
        [Description("IC_REQUISITION_HEADER_MC, IC_REQUISITION_DETAIL_MC -> spectrum/ic/1/job_requisitions")]
        public bool Enable { get; set; }
    }
    public class InventoryTransactionsConfig
    {

        [Description("IM_ITEM_TRANSACTION_MC -> spectrum/jc/1/inv_transactions")]
        public bool Enable { get; set; }
    }
    public class WarehousesConfig
    {

        [Description("IM_WAREHOUSE_MASTER_MC -> spectrum/ic/1/warehouse")]
        public bool Enable { get; set; }
    }

    public class InventoryCategoryConfig
    {
        [Description("IM_CATEGORY_MASTER_MC -> spectrum/ic/1/inventory_category")]
        public bool Enable { get; set; }
    }
}
