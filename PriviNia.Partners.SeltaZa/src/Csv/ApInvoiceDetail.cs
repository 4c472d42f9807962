/*
 * Holds one accounts-payable invoice detail line as text for CSV output. CsvMapper.ToCsvModel
 * fills it by copying each property from the Models record of the same name, formatting the amount
 * as money and copying nearly every other field as it arrives. Every property is a string, so any
 * numeric or date formatting must happen before a value is stored here.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Csv
{
    public class ApInvoiceDetail
    {
        public string RecordId { get; set; }
        public string VendorCode { get; set; }
        public string InvoiceNumber { get; set; }
        public string Type { get; set; }
        public string GlDistAccount { get; set; }
        /// <summary>
        /// Filled through CsvMapper.FormatSpecMoney, so a model amount of 5 arrives as "5.00" and
        /// 1.2345 as "1.2345".
        /// </summary>
        public string Amount { get; set; }
        public string JobNumber { get; set; }
        public string PhaseCode { get; set; }
        public string CostType { get; set; }
        public string Remarks { get; set; }
        public string EquipCode { get; set; }
        public string EquipCostCat { get; set; }
        public string Uom { get; set; }
        public string Quantity { get; set; }
        public string BillItem { get; set; }
        public string CompanyCode { get; set; }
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
