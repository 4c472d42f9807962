/*
 * Reads meter batches for the cache entirely through BatchDataReaderBase, passing the single
 * source "EMMeter" to its constructor.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.em.v2.meter_batches
{
    public class DataReader : BatchDataReaderBase
    {
        public const string Pointer = Constants.meter_batches.ObjectCacheEndpoint;


        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger, new string[]{ "EMMeter" })
        {
        }
    }
}
