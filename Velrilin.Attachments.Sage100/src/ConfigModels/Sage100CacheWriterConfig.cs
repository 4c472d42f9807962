/*
 * Holds the cache writer's settings: the inherited CacheWriterConfig plus one
 * CacheWriterObjectConfig per Sage 100 object type, each of which Sage100CacheWriter hands to the
 * matching data reader when registering it.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Sage100.ConfigModels
{
    public class Sage100CacheWriterConfig : CacheWriterConfig
    {
        public CacheWriterObjectConfig JobConfig { get; set; }
        public CacheWriterObjectConfig VendorConfig { get; set; }
        public CacheWriterObjectConfig SubcontractConfig { get; set; }
        public CacheWriterObjectConfig CostTypeConfig { get; set; }
        public CacheWriterObjectConfig ChartOfAccountConfig { get; set; }
        public CacheWriterObjectConfig PurchaseOrderConfig { get; set; }
        public CacheWriterObjectConfig ClientConfig { get; set; }
        public CacheWriterObjectConfig CostCodeConfig { get; set; }
        public CacheWriterObjectConfig ChangeOrderConfig { get; set; }
        public CacheWriterObjectConfig ArInvoiceConfig { get; set; }
        public CacheWriterObjectConfig ApInvoiceConfig { get; set; }
    }
}
