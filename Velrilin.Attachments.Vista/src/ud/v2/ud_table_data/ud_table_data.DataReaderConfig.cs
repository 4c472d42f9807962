/*
 * Cache writer object config plus the table name read by the ud_table_data reader's scheduled
 * path.
 */
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ud.v2.ud_table_data
{
    public class DataReaderConfig : CacheWriterObjectConfig
    {
        public string TableNameFilter { get; set; }
    }
}
