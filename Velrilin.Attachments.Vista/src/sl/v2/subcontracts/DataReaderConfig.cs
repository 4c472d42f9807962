/*
 * Extends the object config with the MthClosed filter text for subcontracts.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.sl.v2.subcontracts
{
    public class DataReaderConfig : CacheWriterObjectConfig
    {
        public string MthClosed { get; set; }
    }
}
