/*
 * Plain data model whose properties mirror a job phase cost type row, from its key, company, job,
 * phase group and phase through its unit of measure and flag values.
 */
namespace Velrilin.Attachments.Vista.jc.v2.job_phases._Models
{
    public class JobPhaseCostType
    {
        public int KeyID { get; set; }
        public int JCCo { get; set; }
        public string Job { get; set; }
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int CostType { get; set; }
        public string UM { get; set; }
        public string BillFlag { get; set; }
        public string ItemUnitFlag { get; set; }
        public string PhaseUnitFlag { get; set; }
        public string BuyOutYN { get; set; }
        public string ActiveYN { get; set; }
    }
}
