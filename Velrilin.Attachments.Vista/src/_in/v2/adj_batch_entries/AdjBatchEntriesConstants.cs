/*
 * Holds the form property sequence numbers that AdjBatchEntriesFunctions and
 * AddAdjBatchEntriesHandler use to read adjustment entry fields and to clear their set state.
 */
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista._in.v2.adj_batch_entries;

/// <summary>
/// Each constant here has the same value as the matching constant in AdjBatchEntriesSequences.
/// </summary>
public class AdjBatchEntriesConstants
{
    public const int UNITS_SEQ = 35;
    public const int UNIT_COST_SEQ = 40;
    public const int ECM_SEQ = 45;
    public const int TOTAL_COST_SEQ = 50;
    public const int COST_OVERRIDE_SEQ = 82;
    public const int DEFAULT_GO_CO_SEQ = 74;
}
