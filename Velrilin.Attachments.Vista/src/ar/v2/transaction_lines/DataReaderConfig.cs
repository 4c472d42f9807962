/*
 * Adds a single MthFilter string to the settings inherited from CacheWriterObjectConfig.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ar.v2.transaction_lines
{
    public class DataReaderConfig : CacheWriterObjectConfig
    {
        public string MthFilter { get; set; }
    }
}
