/*
 * Adds a free-text order-date cutoff to the base cache writer object settings.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.po.v2.receipts
{
    public class DataReaderConfig : CacheWriterObjectConfig
    {
        public string OrderDateFilter { get; set; }
    }
}
