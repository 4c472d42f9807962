/*
 * Holds form property sequence numbers for adjustment batch entries, with the same values as
 * AdjBatchEntriesConstants.
 */
namespace Velrilin.Attachments.Vista._in.v2.adj_batch_entries;

public class AdjBatchEntriesSequences
{
    public const int UNITS_SEQ = 35;
    public const int UNIT_COST_SEQ = 40;
    public const int ECM_SEQ = 45;
    public const int TOTAL_COST_SEQ = 50;
    public const int COST_OVERRIDE_SEQ = 82;
    public const int DEFAULT_GO_CO_SEQ = 74;
}
