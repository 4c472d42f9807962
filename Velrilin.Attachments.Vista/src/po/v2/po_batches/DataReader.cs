/*
 * Reads PO batches through BatchDataReaderBase, limited to the single batch source "PO Entry".
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.po.v2.po_batches
{
    public class DataReader : BatchDataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger, new[] { "PO Entry" }) { }
    }
}
