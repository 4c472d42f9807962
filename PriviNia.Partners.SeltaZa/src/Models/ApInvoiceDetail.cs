/*
 * One distribution line of an accounts-payable invoice, linked to its header through
 * ApInvoiceHeaderId and repeating the header's VendorCode and InvoiceNumber. Amount is the only
 * numeric field. Quantities, unit costs, labor hours and labor rates stay strings and are not
 * checked here.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class ApInvoiceDetail : SeltaZaBase
    {
        /// <summary>
        /// Holds the header's Id as a string, matching ApInvoiceHeader.Id; nothing here checks that
        /// such a header exists.
        /// </summary>
        public string ApInvoiceHeaderId { get; set; }

        public string RecordId { get; set; }

        public string VendorCode { get; set; }

        public string InvoiceNumber { get; set; }

        public string Type { get; set; }

        public string GlDistAccount { get; set; }

        /// <summary>
        /// A decimal defaults to 0 when unset, so unlike the string fields it cannot show a missing
        /// value.
        /// </summary>
        public decimal Amount { get; set; }

        public string JobNumber { get; set; }

        public string PhaseCode { get; set; }

        public string CostType { get; set; }

        public string Remarks { get; set; }

        public string EquipCode { get; set; }

        public string EquipCostCat { get; set; }

        public string Uom { get; set; }

        public string Quantity { get; set; }

        public string BillItem { get; set; }

        public string TaxCode { get; set; }

        public string WorkOrder { get; set; }

        public string ItemCode { get; set; }

        public string ItemDesc { get; set; }

        public string UnitCost { get; set; }

        public string WoSiteEquipment { get; set; }

        public string WoSiteEquipComponent { get; set; }

        public string ServiceContract { get; set; }

        public string UnitBill { get; set; }

        public string Imagefilename { get; set; }

        public string PmWorkOrder { get; set; }

        public string CostCenter { get; set; }

        /// <summary>
        /// The _Reg, _Ot and _Dt hours and rates are strings, so any sum or product of them needs
        /// parsing first.
        /// </summary>
        public string ContractLaborHours_Reg { get; set; }

        public string LaborRate_Reg { get; set; }

        public string ContractLaborHours_Ot { get; set; }

        public string LaborRate_Ot { get; set; }

        public string ContractLaborHours_Dt { get; set; }

        public string LaborRate_Dt { get; set; }

        public string LaborBillCode { get; set; }

        public string TmMessage { get; set; }

        public string SourceFilename { get; set; }
    }
}
