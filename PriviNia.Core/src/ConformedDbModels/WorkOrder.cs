/*
 * Conformed work order with its site address, job number and contract code held as plain strings
 * rather than keys of other records.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a WorkOrder in your source ERP.
    /// </summary>
    public class WorkOrder : ConformedBase
    {
    
        public string Number { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Active is a non-nullable bool, so a work order built without setting it is inactive.
        /// </summary>
        public bool Active { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string ContractCode { get; set; }
        public string Department { get; set; }
        public string JobNumber { get; set; }
        public string SiteDescription { get; set; }
        public string WorkOrderType { get; set; }
    }
}
