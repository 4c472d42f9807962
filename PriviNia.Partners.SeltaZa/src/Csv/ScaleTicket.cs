/*
 * Holds one scale ticket as a CSV row, filled by CsvMapper.ToCsvModel. Dates and times arrive as
 * preformatted text and the COD flag as a Y or N character. Weights, prices, charges and totals
 * are nullable decimals copied straight from the model.
 */
namespace PriviNia.Partners.SeltaZa.Csv
{
    public class ScaleTicket
    {
        public string Plant_Id { get; set; }

        public string Ticket_Number { get; set; }

        public string Customer_Code { get; set; }

        public string Job_Number { get; set; }

        public string Item_Code { get; set; }

        /// <summary>
        /// MMddyy text; Ticket_Time below is HHmm from the same source value, and both are null
        /// when that value is null.
        /// </summary>
        public string Ticket_Date { get; set; }

        public string Ticket_Time { get; set; }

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
        /// A char that is never null, because the mapper turns both null and false into N.
        /// </summary>
        public char COD_Flag { get; set; }

        public decimal? Ticket_Total { get; set; }

        public string Transaction_Type { get; set; }

        public string To_Warehouse { get; set; }

        public string Order_Number { get; set; }

        public decimal? Freight_Cost { get; set; }
    }
}
