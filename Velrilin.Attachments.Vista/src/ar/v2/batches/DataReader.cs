/*
 * Reads batch data through the shared reader base, passing it the sources AR Invoice and AR
 * Receipt.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.ar.v2.batches
{
    public class DataReader : BatchDataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger, new string[] { "AR Invoice", "AR Receipt" }) { }
    }
}
