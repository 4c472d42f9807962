/*
 * Local tax district entity with its state and resident and non-resident rates; its RecordNumber
 * hides the base class member of the same name.
 */
namespace PriviNia.Partners.Sage100Contractor.Models
{
    public class LocalTax : Sage100ContractorBase
    {
        public int? RecordNumber { get; set; }
        public string DistrictName { get; set; }
        public decimal? ResidentRate { get; set; }
        public decimal? NonResRate { get; set; }
        public string TaxState { get; set; }
        public string Differential { get; set; }
    }
}
