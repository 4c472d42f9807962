/*
 * Holds a work order's contract, billing customer, job, description and hold and dispatch status
 * as plain strings with no navigation properties.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class WorkOrder : SeltaZaBase
    {
        public string ContractNumber { get; set; }
        public string HoldStatus { get; set; }
        public string BillCustomerCode { get; set; }
        public string WoJobNumber { get; set; }
        public string WoJobDivision { get; set; }
        public string Description { get; set; }
        public string DispatchStatusCode { get; set; }
    }
}
