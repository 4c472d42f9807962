/*
 * Holds a ship-to name, two address lines, city, state, zip, two phone numbers, customer code and
 * status, all as plain strings with no link to WorkOrder or any customer record.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class WorkOrderAddress : SeltaZaBase
    {
        public string ShipToName { get; set; }
        public string ShipToAddress1 { get; set; }
        public string ShipToAddress2 { get; set; }
        public string ShipToCity { get; set; }
        public string ShipToState { get; set; }
        public string ShipToZipCode { get; set; }
        public string ShipToPhone1 { get; set; }
        public string ShipToPhone2 { get; set; }
        public string ShipToCustomerCode { get; set; }
        public string Status { get; set; }
    }
}
