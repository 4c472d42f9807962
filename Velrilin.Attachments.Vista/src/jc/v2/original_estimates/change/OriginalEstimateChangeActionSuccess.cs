/*
 * Returned by the change action: the saved estimate's identifying fields, with Job, Phase and UM
 * taken from the record re-read after saving.
 */
namespace Velrilin.Attachments.Vista.jc.v2.original_estimates.change
{
    public class OriginalEstimateChangeActionSuccess
    {
        public long KeyID { get; set; }
        public int JCCo { get; set; }
        public string Job { get; set; }
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int CostType { get; set; }
        public string UM { get; set; }
    }
}
