/*
 * Holds a payroll position, mapped from the company database by matching member names alone.
 */
namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A payroll position.
    /// </summary>
    public class PayrollPosition : Sage100ContractorBase
    {
        public string Description { get; set; }
        public string Notes { get; set; }
    }
}
