/*
 * Holds one commitment's terms, addresses, insurance and bond compliance, checklist, change-order
 * and payment figures as a plain mutable object without behaviour. Commitment is the only property
 * marked UniqueIdentifier, and it and many financial, posting and stamp properties also carry
 * DbReadOnly, while most editable text, date and compliance fields do not. Every property is still
 * a public auto-implemented get/set, and in C# an attribute does not stop assignment. A new
 * instance has every property null.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
  public class JcmMasterCommitmentTm
  {
    /// <summary>
    /// As a string, the identifier begins null, and nothing here trims it, validates it or rejects
    /// a duplicate.
    /// </summary>
    [UniqueIdentifier]
    [DbReadOnly]
    public string Commitment { get; set; }
    
    public string Commitment_Type { get; set; }
    
    public string Description { get; set; }
    
    [DbReadOnly]
    public string Vendor { get; set; }
    
    public System.DateTime? Date { get; set; }
    
    /// <summary>
    /// Unit_Price_Commitment and the other int? fields, such as On_Hold, Closed and the Required,
    /// Received and Override fields, accept null or any integer, and the type does not limit them
    /// to a fixed set of values.
    /// </summary>
    [DbReadOnly]
    public int? Unit_Price_Commitment { get; set; }
    
    [DbReadOnly]
    public string Job { get; set; }
    
    [DbReadOnly]
    public string Extra { get; set; }
    
    /// <summary>
    /// Retainage_Percent is a double? with no range check, so 10 and 0.1 are both accepted, and
    /// nothing here says which scale is meant.
    /// </summary>
    public double? Retainage_Percent { get; set; }
    
    [DbReadOnly]
    public double? Tax { get; set; }
    
    /// <summary>
    /// Amount and the change-order, invoiced, retained, paid and cancelled figures are independent
    /// doubles. No property here is computed from the others, so nothing in this class ties them
    /// together.
    /// </summary>
    [DbReadOnly]
    public double? Amount { get; set; }
    
    [DbReadOnly]
    public int? Release_to_Accounting { get; set; }
    
    [DbReadOnly]
    public int? Committed_to_JC { get; set; }
    
    public int? On_Hold { get; set; }
    
    public int? Closed { get; set; }
    
    [DbReadOnly]
    public int? Printed { get; set; }
    
    [DbReadOnly]
    public double? Approved_Commitment_CO_Amount { get; set; }
    
    [DbReadOnly]
    public double? Approved_Commitment_CO_Tax_Amount { get; set; }
    
    [DbReadOnly]
    public double? Pending_Commitment_CO_Amount { get; set; }
    
    [DbReadOnly]
    public double? Pending_Commitment_CO_Tax_Amount { get; set; }
    
    [DbReadOnly]
    public double? Amount_Invoiced { get; set; }
    
    [DbReadOnly]
    public double? Amount_Being_Retained { get; set; }
    
    [DbReadOnly]
    public double? Amount_Paid { get; set; }
    
    [DbReadOnly]
    public double? Contract_Amount_Cancelled { get; set; }
    
    [DbReadOnly]
    public double? Approved_Commitment_CO_Cancelled { get; set; }
    
    [DbReadOnly]
    public double? Pending_Commitment_CO_Cancelled { get; set; }
    
    [DbReadOnly]
    public string Last_Invoice { get; set; }
    
    [DbReadOnly]
    public string Last_Bank_Account { get; set; }
    
    /// <summary>
    /// Last_Check is held as double?, and a double represents every whole number exactly only up to
    /// 9007199254740992, so larger values lose digits.
    /// </summary>
    [DbReadOnly]
    public double? Last_Check { get; set; }
    
    [DbReadOnly]
    public System.DateTime? Last_Check_Date { get; set; }
    
    /// <summary>
    /// The mailing and ship-to addresses each have the same five string parts, with no format or
    /// length check on state or ZIP.
    /// </summary>
    public string To_Address_1 { get; set; }
    
    public string To_Address_2 { get; set; }
    
    public string To_City { get; set; }
    
    public string To_State { get; set; }
    
    public string To_ZIP_Code { get; set; }
    
    public string Ship_To_Address_1 { get; set; }
    
    public string Ship_To_Address_2 { get; set; }
    
    public string Ship_To_City { get; set; }
    
    public string Ship_To_State { get; set; }
    
    public string Ship_To_ZIP_Code { get; set; }
    
    public string Ordered_By { get; set; }
    
    public string Terms { get; set; }
    
    public string Ship_Via { get; set; }
    
    public string Free_on_Board { get; set; }
    
    public string Misc_Alpha_5 { get; set; }
    
    public System.DateTime? Delivery_Date { get; set; }
    
    public System.DateTime? Misc_Date_2 { get; set; }
    
    public System.DateTime? Misc_Date_3 { get; set; }
    
    public string Scope_of_Work { get; set; }
    
    public System.DateTime? Startup_Notification_Date { get; set; }
    
    public System.DateTime? Scheduled_Start_Date { get; set; }
    
    public System.DateTime? Actual_Start_Date { get; set; }
    
    public System.DateTime? Scheduled_Completion_Date { get; set; }
    
    public System.DateTime? Actual_Completion_Date { get; set; }
    
    /// <summary>
    /// Six coverage groups follow: workers comp, automobile, general liability, umbrella and two
    /// custom ones. Each has the same ten properties: required flag, company, policy, effective and
    /// expiration dates, limit, received flag, received date, received by and override flag.
    /// </summary>
    public int? Workers_Comp_Required { get; set; }
    
    public string Workers_Comp_Company { get; set; }
    
    public string Workers_Comp_Policy { get; set; }
    
    public System.DateTime? Workers_Comp_Eff_Date { get; set; }
    
    public System.DateTime? Workers_Comp_Exp_Date { get; set; }
    
    public double? Workers_Comp_Limit { get; set; }
    
    public int? Workers_Comp_Received { get; set; }
    
    public System.DateTime? Workers_Comp_Rec_Date { get; set; }
    
    public string Workers_Comp_Received_By { get; set; }
    
    public int? Workers_Comp_Override { get; set; }
    
    public int? Automobile_Required { get; set; }
    
    public string Automobile_Company { get; set; }
    
    public string Automobile_Policy { get; set; }
    
    public System.DateTime? Automobile_Effective_Date { get; set; }
    
    public System.DateTime? Automobile_Exp_Date { get; set; }
    
    public double? Automobile_Limit { get; set; }
    
    public int? Automobile_Received { get; set; }
    
    public System.DateTime? Automobile_Received_Date { get; set; }
    
    public string Automobile_Received_By { get; set; }
    
    public int? Automobile_Override { get; set; }
    
    /// <summary>
    /// Names in this group mix prefixes: Gen_Liability_ for the flags and dates, but
    /// General_Liability_ for company, policy and limit. Other groups also vary Eff_Date against
    /// Effective_Date, so code that builds names from a prefix and a suffix cannot use one pattern
    /// for all six groups.
    /// </summary>
    public int? Gen_Liability_Required { get; set; }
    
    public string General_Liability_Company { get; set; }
    
    public string General_Liability_Policy { get; set; }
    
    public System.DateTime? Gen_Liability_Eff_Date { get; set; }
    
    public System.DateTime? Gen_Liability_Exp_Date { get; set; }
    
    public double? General_Liability_Limit { get; set; }
    
    public int? Gen_Liability_Received { get; set; }
    
    public System.DateTime? Gen_Liability_Rec_Date { get; set; }
    
    public string Gen_Liability_Received_By { get; set; }
    
    public int? Gen_Liability_Override { get; set; }
    
    public int? Umbrella_Required { get; set; }
    
    public string Umbrella_Company { get; set; }
    
    public string Umbrella_Policy { get; set; }
    
    public System.DateTime? Umbrella_Effective_Date { get; set; }
    
    public System.DateTime? Umbrella_Expiration_Date { get; set; }
    
    public double? Umbrella_Limit { get; set; }
    
    public int? Umbrella_Received { get; set; }
    
    public System.DateTime? Umbrella_Received_Date { get; set; }
    
    public string Umbrella_Received_By { get; set; }
    
    public int? Umbrella_Override { get; set; }
    
    public int? Custom_1_Required { get; set; }
    
    public string Custom_1_Company { get; set; }
    
    public string Custom_1_Policy { get; set; }
    
    public System.DateTime? Custom_1_Effective_Date { get; set; }
    
    public System.DateTime? Custom_1_Expiration_Date { get; set; }
    
    public double? Custom_1_Limit { get; set; }
    
    public int? Custom_1_Received { get; set; }
    
    public System.DateTime? Custom_1_Received_Date { get; set; }
    
    public string Custom_1_Received_By { get; set; }
    
    public int? Custom_1_Override { get; set; }
    
    public int? Custom_2_Required { get; set; }
    
    public string Custom_2_Company { get; set; }
    
    public string Custom_2_Policy { get; set; }
    
    public System.DateTime? Custom_2_Effective_Date { get; set; }
    
    public System.DateTime? Custom_2_Expiration_Date { get; set; }
    
    public double? Custom_2_Limit { get; set; }
    
    public int? Custom_2_Received { get; set; }
    
    public System.DateTime? Custom_2_Received_Date { get; set; }
    
    public string Custom_2_Received_By { get; set; }
    
    public int? Custom_2_Override { get; set; }
    
    /// <summary>
    /// The approval and contract-issue fields pair int? received flags with DateTime? dates. A flag
    /// and its date are separate properties, so one can be set while the other stays null.
    /// </summary>
    public string Company_Verbal_Approval { get; set; }
    
    public string Contract_Issued_By { get; set; }
    
    public string Contract_Signed_By { get; set; }
    
    public System.DateTime? Contract_Signed_Date { get; set; }
    
    public System.DateTime? Vend_Verb_Apprvl_Due_Date { get; set; }
    
    public int? Vendor_Verbal_Apprvl_Rec { get; set; }
    
    public string Vendor_Verbal_Approval { get; set; }
    
    public string Vendor_Apprvl_Signed_By { get; set; }
    
    public System.DateTime? Vendor_Apprvl_Signed_Date { get; set; }
    
    public System.DateTime? Cntrct_to_be_Issued_Date { get; set; }
    
    public int? Contract_Issued { get; set; }
    
    public System.DateTime? Signed_Contract_Due_Date { get; set; }
    
    public int? Signed_Contract_Received { get; set; }
    
    public System.DateTime? Ins_Certificate_Due_Date { get; set; }
    
    public int? Ins_Certificate_Received { get; set; }
    
    /// <summary>
    /// Each of the four checklist items is an int? flag followed by its own DateTime? date,
    /// numbered 1 to 4.
    /// </summary>
    public int? Misc_Checklst_1 { get; set; }
    
    public System.DateTime? Misc_Checklst_1_Date { get; set; }
    
    public int? Misc_Checklst_2 { get; set; }
    
    public System.DateTime? Misc_Checklst_2_Date { get; set; }
    
    public int? Misc_Checklst_3 { get; set; }
    
    public System.DateTime? Misc_Checklst_3_Date { get; set; }
    
    public int? Misc_Checklst_4 { get; set; }
    
    public System.DateTime? Misc_Checklst_4_Date { get; set; }
    
    /// <summary>
    /// The performance and payment bonds share a seven-property shape: required flag, due date,
    /// received flag, amount, surety, contact and phone. The performance bond abbreviates its flags
    /// to Req and Rec.
    /// </summary>
    public int? Performance_Bond_Req { get; set; }
    
    public System.DateTime? Performance_Bond_Due_Date { get; set; }
    
    public int? Performance_Bond_Rec { get; set; }
    
    public double? Performance_Bond_Amount { get; set; }
    
    public string Performance_Bond_Surety { get; set; }
    
    public string Performance_Bond_Contact { get; set; }
    
    public string Performance_Bond_Phone { get; set; }
    
    public int? Payment_Bond_Required { get; set; }
    
    public System.DateTime? Payment_Bond_Due_Date { get; set; }
    
    public int? Payment_Bond_Received { get; set; }
    
    public double? Payment_Bond_Amount { get; set; }
    
    public string Payment_Bond_Surety { get; set; }
    
    public string Payment_Bond_Contact { get; set; }
    
    public string Payment_Bond_Phone { get; set; }
    
    /// <summary>
    /// Doc_ID is held as double?, like Last_Check, so it has the same exact whole-number limit.
    /// </summary>
    [DbReadOnly]
    public double? Doc_ID { get; set; }
    
    [DbReadOnly]
    public int? Master_Compliance_Approvl { get; set; }
    
    public System.DateTime? Cert_Report_Last_Gen_Date { get; set; }
    
    /// <summary>
    /// Unlike the customer totals class, the operator, date and time stamps here carry DbReadOnly.
    /// Date_Stamp and Time_Stamp are still separate, so a full moment needs both to be non-null.
    /// </summary>
    [DbReadOnly]
    public string Operator_Stamp { get; set; }
    
    [DbReadOnly]
    public System.DateTime? Date_Stamp { get; set; }
    
    [DbReadOnly]
    public System.TimeSpan? Time_Stamp { get; set; }
    
    [DbReadOnly]
    public string Commitment_Notes { get; set; }
    
    public string Commitment_File_Links { get; set; }
  }
}
