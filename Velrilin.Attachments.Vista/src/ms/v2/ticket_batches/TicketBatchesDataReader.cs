/*
 * Batch reader whose behavior comes from BatchDataReaderBase. It is limited to batches whose
 * source is "MS Tickets".
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Vista.ms.v2.ticket_batches
{
    public class TicketBatchesDataReader : BatchDataReaderBase
    {
        public TicketBatchesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) 
            : base(systemConfig, logger, new[] { "MS Tickets" }) { }
    }
}
