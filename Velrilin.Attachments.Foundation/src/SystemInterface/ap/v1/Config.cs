/*
 * Config model for the cache writer, with one optional section per data object; each section has a
 * single Enable flag that ApCacheWriter reads, and an absent section reads as disabled.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Foundation.SystemInterface.ap.v1
{
    public class ApCacheWriterConfig : ConfigBase
    {
        public CacheWriterServiceConfig CacheWriterServiceConfig { get; set; }
    }

    public class CacheWriterServiceConfig
    {
        public Vendors Vendors { get; set; }
        public SalesTaxes SalesTaxes { get; set; }
    }

    public class Vendors
    {
        /// <summary>
        /// The text comes from the shared description constant.
        /// </summary>
        [Description(ApConstants.VendorDataObjectDescription)]
        public bool Enable { get; set; }
    }

    public class SalesTaxes
    {
        [Description(ApConstants.SalesTaxesDataObjectDescription)]
        public bool Enable { get; set; }
    }
}
