/*
 * Cache writer settings for compliances, adding the MthClosed cutoff as text.
 */
using PriviNia.Core.SystemInterface;


namespace Velrilin.Attachments.Vista.sl.v2.compliances
{
    public class DataReaderConfig : CacheWriterObjectConfig
    {
        public string MthClosed { get; set; }
    }
}
