using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using GnetLogger;

namespace Velrilin.Attachments.Vista.gl.v2.company_parameters
{
    /// <summary>
    /// Adds no query of its own, so it relies entirely on what DataReaderBase reads by default.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) :
            base(systemConfig, logger)
        {
        }
    }
}
