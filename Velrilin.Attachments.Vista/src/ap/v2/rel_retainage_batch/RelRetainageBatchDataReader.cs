/*
 * Reads AP release-retention batches through BatchDataReaderBase, passing "AP Release" as the
 * batch source; it adds no logic of its own.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.ap.v2.rel_retainage_batch
{
    public class RelRetainageBatchDataReader : BatchDataReaderBase
    {
        public RelRetainageBatchDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger, "AP Release")
        {
        }
    }
}
