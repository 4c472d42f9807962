/*
 * Holds one customer's receivable totals, aging buckets, billing, adjustment, cash-receipt,
 * retainage, finance-charge and last-activity values as a plain mutable object with no behaviour
 * of its own. Every property is a public auto-implemented get/set, so nothing validates input or
 * keeps one figure consistent with another. A freshly constructed instance has every property
 * null.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
  public class ArmMasterCustomerTotalsTm
  {
    /// <summary>
    /// Customer is the only property marked UniqueIdentifier, but it is still a plain settable
    /// string, so it starts out null and nothing here rejects an empty or duplicate value.
    /// </summary>
    [UniqueIdentifier]
    public string Customer { get; set; }
    
    /// <summary>
    /// Amounts are double rather than decimal, so sums use binary floating point: adding 0.1 and
    /// 0.2 gives 0.30000000000000004, not 0.3. Null means no value, which is different from 0.
    /// </summary>
    public double? Current_Amount { get; set; }
    
    public double? Days_Amount_3160 { get; set; }
    
    public double? Days_Amount_6190 { get; set; }
    
    public double? Days_Amount_91120 { get; set; }
    
    public double? Over_120_Days_Amount { get; set; }
    
    public double? Future_Aging_Amount { get; set; }
    
    public double? Customer_Adjustment_Amount { get; set; }
    
    public double? Customer_Cash_Receipt_Amount { get; set; }
    
    public double? Outstanding_Amount { get; set; }
    
    public System.DateTime? Last_Aging_Date { get; set; }
    
    public double? Billed_By_Type { get; set; }
    
    public double? Billed_By_Type_YTD { get; set; }
    
    public double? Billed_By_Type_NY { get; set; }
    
    public double? Total_Billings { get; set; }
    
    public double? Total_Billings_YTD { get; set; }
    
    public double? Total_Billings_NY { get; set; }
    
    public double? AR_Adjustment { get; set; }
    
    public double? AR_Adjustment_YTD { get; set; }
    
    public double? AR_Adjustment_NY { get; set; }
    
    public double? Applied_Cash_Receipt { get; set; }
    
    public double? Applied_Cash_Receipt_YTD { get; set; }
    
    public double? Applied_Cash_Receipt_NY { get; set; }
    
    public double? Retainage_Balance { get; set; }
    
    public double? Tax_Retainage_Balance { get; set; }
    
    public double? Reserved_Balance { get; set; }
    
    public double? Customer_Retainage_Balance { get; set; }
    
    public double? Customer_Tax_Retainage_Billed { get; set; }
    
    public double? Finance_Charge_Assessed { get; set; }
    
    public double? Finance_Charge_Cash_Receipt { get; set; }
    
    public double? Finance_Charge_Adjustment { get; set; }
    
    public double? Finance_Charge_Outstanding { get; set; }
    
    public double? Addon_Billed { get; set; }
    
    public double? AR_Addon_Adjustment { get; set; }
    
    public double? Tax_Billed { get; set; }
    
    public double? AR_Tax_Adjustment { get; set; }
    
    public double? Deduction_Billed { get; set; }
    
    public double? AR_Deduction_Adjustment { get; set; }
    
    public System.DateTime? Date_of_Highest_Balance { get; set; }
    
    public double? Highest_Balance { get; set; }
    
    public string Last_Invoice_ID { get; set; }
    
    public System.DateTime? Last_Invoice_Date { get; set; }
    
    public double? Last_Invoice_Amount { get; set; }
    
    public string Last_Cash_Receipt_ID { get; set; }
    
    public System.DateTime? Last_Cash_Receipt_Date { get; set; }
    
    public double? Last_Cash_Receipt_Amount { get; set; }
    
    /// <summary>
    /// Average_Days_to_Pay is the one whole-number figure in this class; as int? it holds null or
    /// any value from -2147483648 to 2147483647, with no range enforced.
    /// </summary>
    public int? Average_Days_to_Pay { get; set; }
    
    public double? Avg_Outstanding_Balance { get; set; }
    
    public string Operator_Stamp { get; set; }
    
    /// <summary>
    /// The stamp is split into a date and a TimeSpan, so a full moment is Date_Stamp.Value.Date +
    /// Time_Stamp.Value, which needs both to be non-null; a TimeSpan can also exceed one day.
    /// </summary>
    public System.DateTime? Date_Stamp { get; set; }
    
    public System.TimeSpan? Time_Stamp { get; set; }
    
    public string Customer_Totals_Notes { get; set; }
    
    public string Customer_Totals_File_Lnks { get; set; }
  }
}
