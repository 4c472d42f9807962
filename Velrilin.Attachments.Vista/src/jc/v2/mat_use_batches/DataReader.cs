/*
 * Reads batches through the shared batch reader, limited to the single source "JC MatUse"; the
 * constructor only supplies that source list.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.jc.v2.mat_use_batches
{
    public class DataReader : BatchDataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger, new[] { "JC MatUse" })
        {
        }
    }
}
