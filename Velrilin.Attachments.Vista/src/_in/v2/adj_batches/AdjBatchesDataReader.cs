/*
 * Reads batches through BatchDataReaderBase, limited to the single batch type "IN Adj" passed with
 * the system config and logger.
 */
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista._in.v2.adj_batches;

public class AdjBatchesDataReader : BatchDataReaderBase
{
    public AdjBatchesDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
        : base(systemConfig, logger, new string[] {"IN Adj"})
    {
    }
}
