/*
 * Reads PO receipt batches by giving the shared batch reader the single source name "PO Receipt".
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.receipt_batches
{
    public class DataReader : BatchDataReaderBase
    {
        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config)
            : base(systemConfig, logger,
                new string[] { "PO Receipt" })
        {
        }
    }
}
