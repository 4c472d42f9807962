/*
 * Configures the shared batch data reader for a single batch source, "JC CostAdj", and passes the
 * system config and logger through to its base class.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.jc.v2.cost_adj_batches
{
    public class DataReader
        : BatchDataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, GnetLogger.ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger, new string[]{"JC CostAdj"})
        {
        }

    }
}
