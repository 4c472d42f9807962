/*
 * Maps one check-history row as a plain entity with no methods, so all of its behavior comes from
 * the attributes that Entity Framework and DataAnnotations validation read. The row is identified
 * by a four-part composite key. Repeating groups are spread over numbered properties rather than
 * collections, so each slot is its own column, and a group's size is simply how many properties
 * share its prefix. Groups that share a suffix are tied only by that number, and nothing here
 * keeps them aligned. Adding, removing or resizing a property changes the mapped schema, which
 * must then match the table it reads.
 */
using PriviNia.Core.RecordProcessor;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    /// <summary>
    /// The class has no logic or defaults. Every string starts as null and every decimal as 0, so a
    /// new instance fails validation on each [Required] string until that string is filled. Each
    /// [Required] decimal always passes, because a decimal can never be null.
    /// </summary>
    public class PR_CHECK_HISTORY_MC
    {
        /// <summary>
        /// This is the first of four key parts. Column Order 0 to 3 ranks them inside the composite
        /// key, so a lookup by key values must pass them in the order Company_Code, Employee_Code,
        /// Check_Number, Check_Type. Together the parts hold at most 3 + 11 + 6 + 1 = 21
        /// characters. UniqueIdentifierAttribute sits on exactly these four properties, the same
        /// set that carries [Key].
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(3)]
        [UniqueIdentifierAttribute]
        public string Company_Code { get; set; }
        /// <summary>
        /// Unlike nearly every string below, the key parts carry no [Required]. Their non-null rule
        /// comes from being mapped as key columns, not from DataAnnotations validation.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [StringLength(11)]
        [UniqueIdentifierAttribute]
        public string Employee_Code { get; set; }
        /// <summary>
        /// The check number is stored as up to six characters of text, so it keeps leading zeros
        /// and compares as a string. For example, "000123" and "123" are two different keys.
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [StringLength(6)]
        [UniqueIdentifierAttribute]
        public string Check_Number { get; set; }
        /// <summary>
        /// This single character separates rows that share company, employee and check number. The
        /// same check number can therefore appear once per distinct type value.
        /// </summary>
        [Key]
        [Column(Order = 3)]
        [StringLength(1)]
        [UniqueIdentifierAttribute]
        public string Check_Type { get; set; }
        /// <summary>
        /// These two history dates and Period_Start_Date are the only non-key properties without
        /// [Required]. An unset date stays null instead of becoming DateTime.MinValue.
        /// </summary>
        public DateTime? History_Date_List1 { get; set; }
        public DateTime? History_Date_List2 { get; set; }
        /// <summary>
        /// [Required] on a non-nullable decimal can never fail, since the value always exists. An
        /// unset amount is saved as 0, so 0 is indistinguishable from missing. This hours group has
        /// seven slots.
        /// </summary>
        [Required]
        public decimal Hours_List1 { get; set; }
        [Required]
        public decimal Hours_List2 { get; set; }
        [Required]
        public decimal Hours_List3 { get; set; }
        [Required]
        public decimal Hours_List4 { get; set; }
        [Required]
        public decimal Hours_List5 { get; set; }
        [Required]
        public decimal Hours_List6 { get; set; }
        [Required]
        public decimal Hours_List7 { get; set; }
        /// <summary>
        /// There are sixteen earnings slots. Widening the group means adding properties together
        /// with matching columns, because nothing here iterates over it.
        /// </summary>
        [Required]
        public decimal Earnings_Amount_List1 { get; set; }
        [Required]
        public decimal Earnings_Amount_List2 { get; set; }
        [Required]
        public decimal Earnings_Amount_List3 { get; set; }
        [Required]
        public decimal Earnings_Amount_List4 { get; set; }
        [Required]
        public decimal Earnings_Amount_List5 { get; set; }
        [Required]
        public decimal Earnings_Amount_List6 { get; set; }
        [Required]
        public decimal Earnings_Amount_List7 { get; set; }
        [Required]
        public decimal Earnings_Amount_List8 { get; set; }
        [Required]
        public decimal Earnings_Amount_List9 { get; set; }
        [Required]
        public decimal Earnings_Amount_List10 { get; set; }
        [Required]
        public decimal Earnings_Amount_List11 { get; set; }
        [Required]
        public decimal Earnings_Amount_List12 { get; set; }
        [Required]
        public decimal Earnings_Amount_List13 { get; set; }
        [Required]
        public decimal Earnings_Amount_List14 { get; set; }
        [Required]
        public decimal Earnings_Amount_List15 { get; set; }
        [Required]
        public decimal Earnings_Amount_List16 { get; set; }
        /// <summary>
        /// There are eight per-check tax slots. The year-to-date tax group further down has nine,
        /// so the two cannot be paired slot for slot across all numbers.
        /// </summary>
        [Required]
        public decimal Employee_Tax_List1 { get; set; }
        [Required]
        public decimal Employee_Tax_List2 { get; set; }
        [Required]
        public decimal Employee_Tax_List3 { get; set; }
        [Required]
        public decimal Employee_Tax_List4 { get; set; }
        [Required]
        public decimal Employee_Tax_List5 { get; set; }
        [Required]
        public decimal Employee_Tax_List6 { get; set; }
        [Required]
        public decimal Employee_Tax_List7 { get; set; }
        [Required]
        public decimal Employee_Tax_List8 { get; set; }
        /// <summary>
        /// There are six employer-cost slots. No precision is declared on any decimal in this
        /// class, so each column falls back to the framework's default decimal mapping.
        /// </summary>
        [Required]
        public decimal Employer_Cost_List1 { get; set; }
        [Required]
        public decimal Employer_Cost_List2 { get; set; }
        [Required]
        public decimal Employer_Cost_List3 { get; set; }
        [Required]
        public decimal Employer_Cost_List4 { get; set; }
        [Required]
        public decimal Employer_Cost_List5 { get; set; }
        [Required]
        public decimal Employer_Cost_List6 { get; set; }
        /// <summary>
        /// A [Required] string fails validation when it is null, empty or all blank, so each of the
        /// eight code slots needs real text even when the slot is unused. StringLength caps each
        /// one at ten characters.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List1 { get; set; }
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List2 { get; set; }
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List3 { get; set; }
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List4 { get; set; }
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List5 { get; set; }
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List6 { get; set; }
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List7 { get; set; }
        [Required]
        [StringLength(10)]
        public string Vol_Deduct_Code_List8 { get; set; }
        /// <summary>
        /// There are eight amount slots, matching the eight code slots above and the eight flag
        /// slots below by count only.
        /// </summary>
        [Required]
        public decimal Vol_Deduct_Amount_List1 { get; set; }
        [Required]
        public decimal Vol_Deduct_Amount_List2 { get; set; }
        [Required]
        public decimal Vol_Deduct_Amount_List3 { get; set; }
        [Required]
        public decimal Vol_Deduct_Amount_List4 { get; set; }
        [Required]
        public decimal Vol_Deduct_Amount_List5 { get; set; }
        [Required]
        public decimal Vol_Deduct_Amount_List6 { get; set; }
        [Required]
        public decimal Vol_Deduct_Amount_List7 { get; set; }
        [Required]
        public decimal Vol_Deduct_Amount_List8 { get; set; }
        /// <summary>
        /// None of the totals here is computed from the slot groups. For example, Gross_Earnings is
        /// not summed from the sixteen earnings slots, so whatever fills the object must keep
        /// totals and slots consistent.
        /// </summary>
        [Required]
        public decimal Net_Check_Amount { get; set; }
        [Required]
        public decimal Gross_Earnings { get; set; }
        [Required]
        public decimal Union_Fringe_Amount { get; set; }
        /// <summary>
        /// There are five slots of up to ten characters each. These are wider than the
        /// two-character State field in the address block, so a value copied from a slot into State
        /// can fail its length check.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string Employee_State_List1 { get; set; }
        [Required]
        [StringLength(10)]
        public string Employee_State_List2 { get; set; }
        [Required]
        [StringLength(10)]
        public string Employee_State_List3 { get; set; }
        [Required]
        [StringLength(10)]
        public string Employee_State_List4 { get; set; }
        [Required]
        [StringLength(10)]
        public string Employee_State_List5 { get; set; }
        /// <summary>
        /// There are only two Medicare slots and, further down, two SDI slots. These groups are
        /// much smaller than the earnings and tax groups.
        /// </summary>
        [Required]
        public decimal Medicare_Amount_List1 { get; set; }
        [Required]
        public decimal Medicare_Amount_List2 { get; set; }
        /// <summary>
        /// This is a one-character flag that [Required] forces to hold a non-blank character. A
        /// single space fails validation just as null does.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string Auto_Deposit_Flag { get; set; }
        /// <summary>
        /// The same one-character, non-blank rule applies to each of the eight voluntary-deduction
        /// flags.
        /// </summary>
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List1 { get; set; }
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List2 { get; set; }
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List3 { get; set; }
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List4 { get; set; }
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List5 { get; set; }
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List6 { get; set; }
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List7 { get; set; }
        [Required]
        [StringLength(1)]
        public string Vol_Deduct_Flag_List8 { get; set; }
        /// <summary>
        /// The worker-comp, state-taxable, county-taxable and local-taxable groups each have four
        /// slots. They share that count but nothing else in the code links them.
        /// </summary>
        [Required]
        public decimal Total_Worker_Comp_List1 { get; set; }
        [Required]
        public decimal Total_Worker_Comp_List2 { get; set; }
        [Required]
        public decimal Total_Worker_Comp_List3 { get; set; }
        [Required]
        public decimal Total_Worker_Comp_List4 { get; set; }
        [Required]
        public decimal State_Taxable_Total_List1 { get; set; }
        [Required]
        public decimal State_Taxable_Total_List2 { get; set; }
        [Required]
        public decimal State_Taxable_Total_List3 { get; set; }
        [Required]
        public decimal State_Taxable_Total_List4 { get; set; }
        [Required]
        public decimal SDI_Amount_List1 { get; set; }
        [Required]
        public decimal SDI_Amount_List2 { get; set; }
        /// <summary>
        /// A missing period start stays null, whereas a non-nullable DateTime would silently become
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? Period_Start_Date { get; set; }
        /// <summary>
        /// The period number is held as a decimal, so fractional values are representable and
        /// nothing here restricts it to whole numbers. The same applies to Days_Worked and
        /// Fed_Exemptions.
        /// </summary>
        [Required]
        public decimal Period_Number { get; set; }
        [Required]
        public decimal Days_Worked { get; set; }
        /// <summary>
        /// The bank account code is required text of at most fifteen characters. Even a row that is
        /// not a deposit must supply non-blank text here to pass validation.
        /// </summary>
        [Required]
        [StringLength(15)]
        public string Bank_Account_Code { get; set; }
        [Required]
        public decimal County_Taxable_Total_List1 { get; set; }
        [Required]
        public decimal County_Taxable_Total_List2 { get; set; }
        [Required]
        public decimal County_Taxable_Total_List3 { get; set; }
        [Required]
        public decimal County_Taxable_Total_List4 { get; set; }
        [Required]
        public decimal Local_Taxable_Total_List1 { get; set; }
        [Required]
        public decimal Local_Taxable_Total_List2 { get; set; }
        [Required]
        public decimal Local_Taxable_Total_List3 { get; set; }
        [Required]
        public decimal Local_Taxable_Total_List4 { get; set; }
        /// <summary>
        /// This group and the prevailing-wage group number their five slots without the "_List"
        /// infix. Code that builds property names as prefix + "_List" + n will not reach them.
        /// </summary>
        [Required]
        public decimal Davis_Bacon_Hours1 { get; set; }
        [Required]
        public decimal Davis_Bacon_Hours2 { get; set; }
        [Required]
        public decimal Davis_Bacon_Hours3 { get; set; }
        [Required]
        public decimal Davis_Bacon_Hours4 { get; set; }
        [Required]
        public decimal Davis_Bacon_Hours5 { get; set; }
        [Required]
        public decimal Prevailing_Wage_Hours1 { get; set; }
        [Required]
        public decimal Prevailing_Wage_Hours2 { get; set; }
        [Required]
        public decimal Prevailing_Wage_Hours3 { get; set; }
        [Required]
        public decimal Prevailing_Wage_Hours4 { get; set; }
        [Required]
        public decimal Prevailing_Wage_Hours5 { get; set; }
        /// <summary>
        /// These two gross figures are stored independently of their hour slots. Nothing here
        /// derives one from the other.
        /// </summary>
        [Required]
        public decimal Davis_Bacon_Gross { get; set; }
        [Required]
        public decimal Prevailing_Wage_Gross { get; set; }
        /// <summary>
        /// The cost center is required, non-blank text of up to ten characters.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string Check_Cost_Center { get; set; }
        /// <summary>
        /// The year-to-date figures are stored as given. This class never accumulates them from the
        /// current-check slots, so a change to a current amount leaves them untouched.
        /// </summary>
        [Required]
        public decimal YTD_Gross { get; set; }
        [Required]
        public decimal YTD_Addon_Total { get; set; }
        [Required]
        public decimal YTD_Tax_Total { get; set; }
        [Required]
        public decimal YTD_Deduction_Total { get; set; }
        [Required]
        public decimal YTD_Net { get; set; }
        [Required]
        public decimal YTD_Tax_List1 { get; set; }
        [Required]
        public decimal YTD_Tax_List2 { get; set; }
        [Required]
        public decimal YTD_Tax_List3 { get; set; }
        [Required]
        public decimal YTD_Tax_List4 { get; set; }
        [Required]
        public decimal YTD_Tax_List5 { get; set; }
        [Required]
        public decimal YTD_Tax_List6 { get; set; }
        [Required]
        public decimal YTD_Tax_List7 { get; set; }
        [Required]
        public decimal YTD_Tax_List8 { get; set; }
        [Required]
        public decimal YTD_Tax_List9 { get; set; }
        /// <summary>
        /// Year-to-date hours and balances for the three leave kinds are separate fields. A balance
        /// is not recomputed from the year-to-date usage.
        /// </summary>
        [Required]
        public decimal YTD_Vac_Hours { get; set; }
        [Required]
        public decimal YTD_Hol_Hours { get; set; }
        [Required]
        public decimal YTD_Sic_Hours { get; set; }
        [Required]
        public decimal Vac_Hours_Bal { get; set; }
        [Required]
        public decimal Hol_Hours_Bal { get; set; }
        [Required]
        public decimal Sic_Hours_Bal { get; set; }
        /// <summary>
        /// The name and address fields are fixed width. A 31-character name or a 26-character
        /// address line fails StringLength validation.
        /// </summary>
        [Required]
        [StringLength(30)]
        public string Employee_Name { get; set; }
        [Required]
        [StringLength(25)]
        public string Address_Line1 { get; set; }
        /// <summary>
        /// Address_Line2 is [Required] too, so a blank second address line fails validation rather
        /// than being accepted as empty.
        /// </summary>
        [Required]
        [StringLength(25)]
        public string Address_Line2 { get; set; }
        [Required]
        [StringLength(25)]
        public string City { get; set; }
        /// <summary>
        /// State allows exactly up to two characters, far narrower than the ten-character
        /// Employee_State_List slots.
        /// </summary>
        [Required]
        [StringLength(2)]
        public string State { get; set; }
        [Required]
        [StringLength(10)]
        public string Zip_Code { get; set; }
        /// <summary>
        /// The filing status is free text of up to twenty characters. It is stored as given, not as
        /// a code from a fixed set.
        /// </summary>
        [Required]
        [StringLength(20)]
        public string Fed_Filing_Status { get; set; }
        [Required]
        public decimal Fed_Exemptions { get; set; }
        /// <summary>
        /// There are twelve description slots that pair with Addon_Cur_Amt_ListN and
        /// Addon_YTD_Amt_ListN only through the shared number. For example, slot 3's text goes with
        /// Addon_Cur_Amt_List3 and Addon_YTD_Amt_List3. Each description must be non-blank even for
        /// an unused slot.
        /// </summary>
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List1 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List2 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List3 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List4 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List5 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List6 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List7 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List8 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List9 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List10 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List11 { get; set; }
        [Required]
        [StringLength(15)]
        public string Addon_Desc_List12 { get; set; }
        /// <summary>
        /// There are twelve current-amount slots, ordered by the same numbers as the add-on
        /// descriptions.
        /// </summary>
        [Required]
        public decimal Addon_Cur_Amt_List1 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List2 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List3 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List4 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List5 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List6 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List7 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List8 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List9 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List10 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List11 { get; set; }
        [Required]
        public decimal Addon_Cur_Amt_List12 { get; set; }
        /// <summary>
        /// There are twelve year-to-date slots, stored as given and not summed from
        /// Addon_Cur_Amt_ListN.
        /// </summary>
        [Required]
        public decimal Addon_YTD_Amt_List1 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List2 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List3 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List4 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List5 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List6 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List7 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List8 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List9 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List10 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List11 { get; set; }
        [Required]
        public decimal Addon_YTD_Amt_List12 { get; set; }
        /// <summary>
        /// The deduction block mirrors the add-on block: twelve descriptions paired by number with
        /// Deduct_Cur_Amt_ListN and Deduct_YTD_Amt_ListN. It follows the same non-blank rule for
        /// every description.
        /// </summary>
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List1 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List2 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List3 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List4 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List5 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List6 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List7 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List8 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List9 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List10 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List11 { get; set; }
        [Required]
        [StringLength(15)]
        public string Deduct_Desc_List12 { get; set; }
        /// <summary>
        /// There are twelve current deduction amounts. They are separate from the eight
        /// Vol_Deduct_Amount_ListN slots above, and nothing relates the two groups.
        /// </summary>
        [Required]
        public decimal Deduct_Cur_Amt_List1 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List2 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List3 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List4 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List5 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List6 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List7 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List8 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List9 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List10 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List11 { get; set; }
        [Required]
        public decimal Deduct_Cur_Amt_List12 { get; set; }
        /// <summary>
        /// There are twelve year-to-date deduction amounts, kept alongside but never derived from
        /// the current amounts.
        /// </summary>
        [Required]
        public decimal Deduct_YTD_Amt_List1 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List2 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List3 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List4 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List5 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List6 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List7 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List8 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List9 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List10 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List11 { get; set; }
        [Required]
        public decimal Deduct_YTD_Amt_List12 { get; set; }
        /// <summary>
        /// The entity code is required, non-blank text of up to ten characters.
        /// </summary>
        [Required]
        [StringLength(10)]
        public string Entity_Code { get; set; }
        /// <summary>
        /// At 100 characters this is the longest string column. Because it is [Required], even a
        /// check with no message must carry non-blank text to pass validation.
        /// </summary>
        [Required]
        [StringLength(100)]
        public string Pay_Cycle_Message { get; set; }
    }
}
