/*
 * Reads batches through BatchDataReaderBase, passing "MS Invoice" as the only batch source.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ms.v2.invoice_batches
{
    public class InvoiceBatchesDataReader : BatchDataReaderBase
    {
        public InvoiceBatchesDataReader(ViewpointSystemConfig systemConfig,
            ILogger logger, string[] sources) : base(systemConfig, logger, new[] { "MS Invoice" })
        {
        }
    }
}
