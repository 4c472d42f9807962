/*
 * Configures the shared batch data reader with the single source name "JC Close" given to its
 * base.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.contract_close_batch
{
    public class DataReader : BatchDataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, new[] { "JC Close" }) { }
    }
}
