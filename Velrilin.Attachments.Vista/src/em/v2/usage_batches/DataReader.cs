/*
 * Exposes usage batches at the usage_batches cache endpoint by giving BatchDataReaderBase the
 * single source "EMRev", the same value the entry handler sets as Source.
 */
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.em.v2.usage_batches {
    public class DataReader : BatchDataReaderBase
    {
        public const string Pointer = Constants.usage_batches.ObjectCacheEndpoint;

        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config)
            : base(systemConfig, logger, new string[] { "EMRev" })
        { }
    }
}
