using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.JsonUtilities.Extensions;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.Connections.Sql;
using Velrilin.Attachments.Vista.MaterialHandling;
using Velrilin.Attachments.Vista.Tools;
using Velrilin.Attachments.Vista.ViewpointObjectClients.ViewpointObjects;
using Velrilin.Attachments.Vista.ViewpointObjectClients.ViewpointObjects.BatchHeader;

namespace Velrilin.Attachments.Vista._in.v2.adj_batches;

/// <summary>
/// Batch reader limited to batches of type "IN Adj"; the config argument is not used.
/// </summary>
public class AdjBatchesDataReader : BatchDataReaderBase
{
    public AdjBatchesDataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
        : base(systemConfig, logger, new string[] {"IN Adj"})
    {
    }
}
