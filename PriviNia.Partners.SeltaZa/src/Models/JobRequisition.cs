/*
 * Flat requisition row that mixes batch-level fields such as company, batch code, operator and
 * reference with item-level fields such as item, warehouse, quantities, job, phase and cost type.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class JobRequisition : SeltaZaBase
    {
        public string Company_Code { get; set; }
        public string Batch_Code { get; set; }
        public string Operator { get; set; }
        public string Transaction_Reference { get; set; }
        public string Req_Company_Code { get; set; }
        public string Default_Job { get; set; }
        public string Status { get; set; }
        public string Special_Instructions { get; set; }
        /// <summary>
        /// Dates and the decimal fields below are nullable, so null means not given rather than
        /// zero.
        /// </summary>
        public DateTime? Transaction_Date { get; set; }
        public DateTime? Ship_Date { get; set; }
        public string Ship_Via { get; set; }
        public string From_Warehouse { get; set; }
        public string Item_Code { get; set; }
        public string Item_Category { get; set; }
        public string Warehouse { get; set; }
        /// <summary>
        /// Markup, transaction quantity, ship quantity and standard cost are decimals, which hold
        /// base-10 values such as 12.5 exactly.
        /// </summary>
        public decimal? Markup_Percent { get; set; }
        public decimal? Transaction_Quantity { get; set; }
        public decimal? Ship_Quantity { get; set; }
        public string Reason { get; set; }
        public string GL_Department { get; set; }
        public string GL_Debit_Account { get; set; }
        public string Job_Number { get; set; }
        public string Phase_Code { get; set; }
        public string Cost_Type { get; set; }
        public string Use_Tax_Code { get; set; }
        public decimal? Standard_Cost { get; set; }
    }
}
