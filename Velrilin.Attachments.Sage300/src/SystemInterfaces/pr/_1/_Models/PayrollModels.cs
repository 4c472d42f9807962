/*
 * Plain data shapes for payroll records carried as JSON by Newtonsoft.Json: fringe and pay
 * definitions, local tax groups, check headers, and the deduction and fringe lines recorded
 * against a check. The types hold no logic and do not reference one another, though PayCheck,
 * PayCheckDeduction and PayCheckFringe share Employee, Period_End_Date and Check_Sequence with
 * matching types. Properties marked NullValueHandling.Ignore are left out of output when null and
 * skipped when a JSON null is read, while value-type and unmarked properties are always written.
 * Every decimal property goes through DecimalConverter, and MaxLength limits bind only code that
 * runs DataAnnotations validation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    /// <summary>
    /// Definition record for a fringe benefit, holding its distribution flags, posting accounts,
    /// calculation inputs and audit stamps; Amount and Limit are the only numeric values, and
    /// unlike on Pay they are non-nullable.
    /// </summary>
    public class Fringe
    {
        /// <summary>
        /// Carries no NullValueHandling setting, so a null value is written as an explicit JSON
        /// null rather than dropped, and the property always appears in serialized output.
        /// </summary>
        public string Fringe_ID { get; set; }
        /// <summary>
        /// With NullValueHandling.Ignore a null Description is omitted when writing, and a JSON
        /// null in incoming data is skipped, leaving whatever value the object already held instead
        /// of overwriting it with null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Printed_Description { get; set; }
        /// <summary>
        /// Plain bool flags have no nullable state: an unset flag is written as false, a missing
        /// property deserializes to false, and a JSON null for one fails deserialization because
        /// null cannot become a bool.
        /// </summary>
        public bool Distribute_To_GL { get; set; }
        public bool Distribute_To_JC { get; set; }
        public bool Distribute_To_EQ { get; set; }
        public bool Distribute_to_BL { get; set; }
        public bool Retain_YTD { get; set; }
        public bool Auto_Employee { get; set; }
        public bool Certified_Fringe { get; set; }
        public bool Workers_Comp_Rates { get; set; }
        public bool Taxable_Fringe_Benefits { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GL_Liability_Account { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GL_Expense_Account { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SuperStream_type { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Fund_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JC_Cost_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JC_Category { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string EQ_Cost_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Calc_Method { get; set; }
        /// <summary>
        /// Non-nullable and not marked Ignore, so it is always written, as zero when never set;
        /// reading and writing go through DecimalConverter rather than the serializer's default
        /// decimal handling.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal Amount { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Formula { get; set; }
        /// <summary>
        /// Same handling as Amount: always present in output, zero by default, and converted
        /// through DecimalConverter in both directions.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal Limit { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Benefit_Type { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        /// <summary>
        /// Nullable so an absent stamp can be represented and omitted from output; the date and the
        /// time of day travel as two separate properties rather than one combined value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        /// <summary>
        /// TimeSpan? pairs with Date_Stamp; either can be null independently of the other, and each
        /// null one is dropped on its own.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
        /// <summary>
        /// Row_ID and Row_Version are held as opaque strings here; nothing in these types reads or
        /// compares them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Fringe_Notes { get; set; }

    }

    /// <summary>
    /// Grouping record that names up to ten taxes by string value in fixed slots Tax_1 through
    /// Tax_10, plus notes and audit stamps; it has no collection, so the slot count is set by the
    /// property list.
    /// </summary>
    public class LocalTaxGroup
    {
        /// <summary>
        /// The only property of this type without Ignore, so it is written even when null.
        /// </summary>
        public string Local { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }
        /// <summary>
        /// Each numbered slot is independent; a group using three taxes leaves Tax_4 through Tax_10
        /// null, and those seven are then left out of the JSON entirely. Supporting an eleventh tax
        /// needs a new property, not a new list entry.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_1 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_2 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_3 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_4 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_5 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_6 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_7 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_8 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_9 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Tax_10 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Local_Tax_Group_Notes { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        /// <summary>
        /// Here the date and time stamps follow the row properties, while in Fringe they come
        /// before them; serialized property order follows declaration, so output order differs
        /// between the two types.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
    }

    /// <summary>
    /// Definition record for a pay type: behavior flags, distribution flags and accounts,
    /// calculation inputs, and per-tax exemption flags for the employee and employer sides,
    /// followed by notes and audit stamps.
    /// </summary>
    public class Pay
    {
        /// <summary>
        /// Unmarked string, so a null Pay_ID is written as JSON null rather than omitted.
        /// </summary>
        public string Pay_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Description { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Pay_Type { get; set; }
        /// <summary>
        /// This block of flags, like every bool in the type, is always serialized and defaults to
        /// false when a payload leaves it out.
        /// </summary>
        public bool InOut_Pay { get; set; }
        public bool Salary { get; set; }
        public bool Units { get; set; }
        public bool Weighted_Average_OT { get; set; }
        public bool Straight_Pay { get; set; }
        public bool Supplemental_Pay { get; set; }
        public bool Retain_YTD { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Printed_Description { get; set; }
        public bool Distribute_To_GL { get; set; }
        public bool Distribute_To_JC { get; set; }
        public bool Distribute_To_EQ { get; set; }
        public bool Distribute_to_BL { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GL_Expense_Account { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string GL_Liability_Account { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string JC_Category { get; set; }
        public bool Include_in_ACA_hours { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string SuperStream_type { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Fund_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Calc_Method { get; set; }
        /// <summary>
        /// Nullable, unlike Fringe.Amount and Fringe.Limit, so a null factor is omitted on output
        /// and a JSON null on input is skipped; with a value present, conversion runs through
        /// DecimalConverter.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Factor { get; set; }

        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Reg_Pay_ID { get; set; }
        /// <summary>
        /// Same nullable handling as Factor; null means no amount is sent, which is distinct from
        /// an amount of zero, and zero is written.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Formula { get; set; }
        /// <summary>
        /// Seven employee-side exemption flags come first, then six employer-side flags prefixed
        /// Emplr_; the employer set has no FWH entry, so there are thirteen exemption flags in all,
        /// each false unless set.
        /// </summary>
        public bool FWH_Exempt { get; set; }
        public bool FICA_Exempt { get; set; }
        public bool FUTA_Exempt { get; set; }
        public bool SWH_Exempt { get; set; }
        public bool SDI_Exempt { get; set; }
        public bool SUI_Exempt { get; set; }
        public bool Local_Exempt { get; set; }
        public bool Emplr_FICA_Exempt { get; set; }
        public bool Emplr_FUTA_Exempt { get; set; }
        public bool Emplr_SWH_Exempt { get; set; }
        public bool Emplr_SDI_Exempt { get; set; }
        public bool Emplr_SUI_Exempt { get; set; }
        public bool Emplr_Local_Exempt { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Pay_Notes { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
    }

    /// <summary>
    /// Header record for one check, holding dates, bank and batch fields, direct-deposit data, hour
    /// and pay totals, tax totals and audit stamps. Most properties are nullable and dropped from
    /// output when unset; Accrued, DD_Sent_to_CM, Period_End_Date, Employee and Check_Sequence are
    /// always written.
    /// </summary>
    public class PayCheck
    {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Accounting_Date { get; set; }
        public bool Accrued { get; set; }
        /// <summary>
        /// MaxLength adds validation metadata only: assigning or deserializing a longer string
        /// succeeds, and the limit is enforced only where DataAnnotations validation is run against
        /// the object.
        /// </summary>
        [MaxLength(3), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Appl_of_Origin { get; set; }
        [MaxLength(10), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Bank_Account { get; set; }
        [MaxLength(10), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Batch { get; set; }
        [MaxLength(25), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Cash_Account { get; set; }
        /// <summary>
        /// As a nullable decimal it is omitted when null; a zero amount is still written, so null
        /// and zero stay distinguishable in the JSON.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Check_Amount { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Check_Date { get; set; }
        /// <summary>
        /// Notes and file links allow up to 16000 characters, far above the 3 to 25 character
        /// limits on the code fields around them.
        /// </summary>
        [MaxLength(16000), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Check_File_Links { get; set; }
        [MaxLength(16000), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Check_Notes { get; set; }
        /// <summary>
        /// Held as a decimal rather than an integer or string, so it passes through
        /// DecimalConverter like the money fields.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Check_Number { get; set; }
        /// <summary>
        /// Plain string with no attributes, so it has no length limit and is written as JSON null
        /// when unset.
        /// </summary>
        public string Check_Sequence { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Check_Status { get; set; }
        [MaxLength(10), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Custom_Sort { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Days { get; set; }
        public bool DD_Sent_to_CM { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Deposit_Run_Number { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Direct_Deposit_Date { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Direct_Deposits { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DP_Run_Number { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? DP_Seq_Number { get; set; }
        [MaxLength(4), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string DP_Site { get; set; }
        /// <summary>
        /// The only string here limited by MaxLength without Ignore, so a null employee is still
        /// written as JSON null while any value longer than 10 characters fails DataAnnotations
        /// validation.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(10)]
        public string Employee { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Employee_Taxes { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Employer_Taxes { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Fringes { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Gross_Pay { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Local_Total { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Misc_Deductions { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Net_Pay { get; set; }
        [System.ComponentModel.DataAnnotations.MaxLength(20), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Other_Pay { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Overtime_Hours { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Overtime_Pay { get; set; }
        [MaxLength(10), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Pay_Group { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Pay_Periods { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Period_Begin_Date { get; set; }
        /// <summary>
        /// Non-nullable while Period_Begin_Date is nullable: it is always written, an unset value
        /// serializes as DateTime's default, and a JSON null for it fails deserialization.
        /// </summary>
        public DateTime Period_End_Date { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Process_Seq_Number { get; set; }
        /// <summary>
        /// From here the attribute order is reversed, which changes nothing: each property still
        /// gets Ignore for nulls and DecimalConverter for values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Regular_Hours { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Regular_Pay { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? SDI_Total { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Source { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? SUI_Total { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? SWH_Total { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Weeks { get; set; }

    }

    /// <summary>
    /// Line record for one deduction on a check, holding the employee, period end date and check
    /// sequence as on PayCheck, plus deduction and union codes, amount, basis, liability account
    /// and audit stamps.
    /// </summary>
    public class PayCheckDeduction
    {
        [MaxLength(10)]
        public string Employee { get; set; }
        /// <summary>
        /// Non-nullable and unmarked, so it always appears in output and must be a valid date in
        /// incoming JSON.
        /// </summary>
        public DateTime Period_End_Date { get; set; }
        public string Check_Sequence { get; set; }
        /// <summary>
        /// MaxLength without Ignore: a null Deduction_ID is written as JSON null, while anything
        /// over 10 characters fails DataAnnotations validation.
        /// </summary>
        [MaxLength(10)]
        public string Deduction_ID { get; set; }
        [MaxLength(10), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Union_ID { get; set; }
        [MaxLength(10), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Union_Local { get; set; }
        [MaxLength(10), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Union_Class { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Amount { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter)), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public decimal? Basis { get; set; }
        [MaxLength(25), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Liability_Account { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Source { get; set; }
        [MaxLength(20), Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        /// <summary>
        /// DateTime is a value type and never null, so Ignore has no effect on output: the stamp is
        /// always written, as DateTime's default when unset. On input a JSON null is skipped rather
        /// than failing, leaving the default in place.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime Date_Stamp { get; set; }
        /// <summary>
        /// Same as Date_Stamp: a non-nullable TimeSpan is always written, zero when unset, and a
        /// JSON null on input is skipped.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TimeSpan Time_Stamp { get; set; }

    }

    /// <summary>
    /// Line record for one fringe on a check, shaped like PayCheckDeduction but with a Fringe_ID,
    /// nullable audit stamps and row identifiers, and no MaxLength limits on any property.
    /// </summary>
    public class PayCheckFringe
    {
        /// <summary>
        /// The first seven properties carry no attributes: each string is written as JSON null when
        /// unset, and Period_End_Date is always written and cannot be read from a JSON null.
        /// </summary>
        public string Employee { get; set; }
        public DateTime Period_End_Date { get; set; }
        public string Check_Sequence { get; set; }
        public string Fringe_ID { get; set; }
        public string Union_ID { get; set; }
        public string Union_Local { get; set; }
        public string Union_Class { get; set; }
        /// <summary>
        /// Nullable and marked Ignore, so an unset amount is left out of output; present values go
        /// through DecimalConverter.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Amount { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore), Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Basis { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Liability_Account { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Source { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        /// <summary>
        /// Nullable here, unlike the non-nullable stamps on PayCheckDeduction, so an unset stamp is
        /// omitted instead of being written as a default value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
    }
}
