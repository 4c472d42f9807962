/*
 * Returned by the add action: the saved estimate's identifying fields, with Job and Phase replaced
 * from the record re-read after saving.
 */
namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.add
{
    public class OriginalEstimateAddActionSuccess
    {
        public long KeyID { get; set; }
        public int JCCo { get; set; }
        public string Job { get; set; }
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int CostType { get; set; }
    }
}
