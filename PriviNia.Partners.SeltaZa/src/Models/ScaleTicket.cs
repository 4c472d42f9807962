/*
 * Holds one scale ticket: who, where and what was weighed, the weights, charges, tax and totals.
 * Every reference, such as customer, job, truck and hauler, is a plain code string with no
 * navigation property. Every numeric and date field is nullable, so null means the value was not
 * supplied.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class ScaleTicket : SeltaZaBase
    {
        public string Ticket_Number { get; set; }
        public string Customer_Code { get; set; }
        public string Job_Number { get; set; }
        public string Item_Code { get; set; }
        public DateTime? Ticket_Date { get; set; }
        /// <summary>
        /// Ticket_Time is an int kept apart from the Ticket_Date DateTime; nothing here converts
        /// between them.
        /// </summary>
        public int? Ticket_Time { get; set; }
        public string Plant_Id { get; set; }
        public string Truck_Code { get; set; }
        public string Hauler_Code { get; set; }        
        public decimal? Sell_Price { get; set; }
        public decimal? Ticket_Net_Wt { get; set; }
        public decimal? Truck_Gross_Wt { get; set; }
        public decimal? Truck_Tare_Wt { get; set; }
        public string Area { get; set; }
        public string Phase_Code { get; set; }
        public string Cost_Type { get; set; }
        public decimal? Freight_Haul_Rate { get; set; }
        public decimal? Freight_Charges { get; set; }
        public decimal? Misc_Charges { get; set; }
        public string Sales_Tax_Code { get; set; }
        public decimal? Sales_Tax_Amount { get; set; }
        public string Batch_Code { get; set; }
        public string Purchase_Order_No { get; set; }
        public string Message_Line { get; set; }
        public string SalesPerson { get; set; }
        /// <summary>
        /// COD_Flag is bool?, so it can be true, false or unset.
        /// </summary>
        public bool? COD_Flag { get; set; }
        public decimal? Ticket_Total { get; set; }
        public string Transaction_Type { get; set; }
        public string To_Warehouse { get; set; }
        public string Order_Number { get; set; }
        public decimal? Freight_Cost { get; set; }
    }
}
