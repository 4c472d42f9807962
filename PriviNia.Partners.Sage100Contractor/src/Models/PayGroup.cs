namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A pay group and its three pay rates (regular, overtime, premium); Id holds the group number.
    /// </summary>
    public class PayGroup : Sage100ContractorBase
    {
        public string GroupName { get; set; }
        public decimal? PayRate1 { get; set; }
        public decimal? PayRate2 { get; set; }
        public decimal? PayRate3 { get; set; }
    }
}
