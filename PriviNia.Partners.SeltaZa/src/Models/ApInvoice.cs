/*
 * Flat accounts-payable invoice record that holds header values (vendor, invoice number, dates,
 * amounts, status) and one distribution line (GL accounts, job, phase, equipment, work order, tax
 * codes) in one object. Nearly every value, including dates and amounts, is a plain string, so no
 * parsing or range checking happens here.
 */
using System;
using System.Collections.Generic;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Marked obsolete, so each reference to this type makes the compiler warn and point to
    /// ApInvoiceHeader, whose lines are kept apart in ApInvoiceDetail.
    /// </summary>
    [Obsolete("Use ApInvoiceHeader instead")]
    public class ApInvoice : SeltaZaBase
    {
        public string Company_Code { get; set; }
        public string GL_Date { get; set; }
        public string Batch_Code { get; set; }
        public string Vendor_Code { get; set; }
        public string Contract_Number { get; set; }
        public string Invoice_Number { get; set; }
        public string Invoice_Type_Code { get; set; }
        public string Invoice_Date { get; set; }
        public string Invoice_Amount { get; set; }
        public string Sales_Tax_Amount { get; set; }
        public string Retention_Amount { get; set; }
        public string PO_Number { get; set; }
        public string Payment_Due_Date { get; set; }
        public string Status { get; set; }
        public string Discount_Due_Date { get; set; }
        public string Discount_Amount { get; set; }
        public string Remarks { get; set; }
        public string AP_GL_Account { get; set; }
        public string Distribution_GL_Account { get; set; }
        public string Job_Number { get; set; }
        public string Phase_Code { get; set; }
        public string Cost_Type { get; set; }
        public string Equipment_Code { get; set; }
        public string Equipment_Category { get; set; }
        public string Equipment_Work_Order { get; set; }
        public string WO_Number { get; set; }
        public string Item_Code { get; set; }
        /// <summary>
        /// Quantity is the only int here, so an unset quantity reads as 0 rather than null.
        /// </summary>
        public int Quantity { get; set; }
        public string WO_Equipment { get; set; }
        public string WO_Component { get; set; }
        public string WO_SC_Contract { get; set; }
        public string WO_Unit_Price { get; set; }
        public string Tax_Code { get; set; }
        public string VAT_Code { get; set; }
        public string Total_VAT_Amt { get; set; }
        /// <summary>
        /// Null until assigned, so check it before enumerating.
        /// </summary>
        public IEnumerable<string> Udf { get; set; }
        public string Liability_Cost_Center { get; set; }
        public string Expense_Cost_Center { get; set; }
    }
}
