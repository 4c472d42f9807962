/*
 * Nested per-data-object switches that PoCacheWriter reads to decide whether each reader uploads.
 * Each Enable defaults to false, and a missing section counts as false.
 */
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Foundation.SystemInterface.po.v1
{
    public class PoCacheWriterConfig : ConfigBase
    {
        public CacheWriterServiceConfig CacheWriterServiceConfig { get; set; }
    }

    public class CacheWriterServiceConfig
    {
        /// <summary>
        /// Controls the pending_pos reader.
        /// </summary>
        public PendingPos PendingPos { get; set; }

        /// <summary>
        /// Controls the po_headers reader.
        /// </summary>
        public PoHeaders PoHeaders { get; set; }

        /// <summary>
        /// Controls the po_items reader.
        /// </summary>
        public PoItems PoItems { get; set; }
    }

    public class PendingPos
    {
        [Description(PoConstants.PendingPosDataObjectDescription)]
        public bool Enable { get; set; }
    }

    public class PoHeaders
    {
        [Description(PoConstants.PoHeadersDataObjectDescription)]
        public bool Enable { get; set; }
    }

    public class PoItems
    {
        [Description(PoConstants.PoItemsDataObjectDescription)]
        public bool Enable { get; set; }
    }
}
