/*
 * Configures BatchDataReaderBase with the single source value "IN Trnsfr ", trailing space kept,
 * which is the same value the add and post handlers use.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista._in.v2.transfer_batches
{
    public class TransferBatchesDataReader : BatchDataReaderBase
    {
        public TransferBatchesDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, new[] { "IN Trnsfr " })
        {
        }
    }
}
