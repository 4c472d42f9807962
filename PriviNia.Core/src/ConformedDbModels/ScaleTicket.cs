/*
 * Holds a scale ticket row. Customer, job, phase, item, truck, hauler and plant are text codes,
 * alongside weights, freight and misc charges, sales tax and a total.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ScaleTicket in your source ERP.
    /// </summary>
    public class ScaleTicket : ConformedBase
    {
    
        public string Number { get; set; }
        public string CustomerCode { get; set; }
        public string JobNumber { get; set; }
        public string PhaseCode { get; set; }
        public string ItemCode { get; set; }
        public System.DateTime? TicketDate { get; set; }
        public string Plant { get; set; }
        public string TruckCode { get; set; }
        public string HaulerCode { get; set; }
        public decimal? SellPrice { get; set; }
        /// <summary>
        /// NetWeight, TruckGrossWeight and TruckTareWeight are stored separately. A gross of 30000
        /// and a tare of 12000 suggests a net of 18000, but this class does not derive or check it.
        /// </summary>
        public decimal? NetWeight { get; set; }
        public decimal? TruckGrossWeight { get; set; }
        public decimal? TruckTareWeight { get; set; }
        public string CostType { get; set; }
        public string Area { get; set; }
        public decimal? FreightCost { get; set; }
        public decimal? FreightHaulRate { get; set; }
        public decimal? FreightCharges { get; set; }
        public decimal? MiscCharges { get; set; }
        public string SalesTaxCode { get; set; }
        public decimal? SalesTaxAmount { get; set; }
        public string BatchCode { get; set; }
        public string PurchaseOrderNumber { get; set; }
        public string Message { get; set; }
        public bool? CashOnDemand { get; set; }
        /// <summary>
        /// Stored as given, not summed from the charges and tax.
        /// </summary>
        public decimal? Total { get; set; }
        public string ToWarehouse { get; set; }
        public string OrderNumber { get; set; }
    }
}
