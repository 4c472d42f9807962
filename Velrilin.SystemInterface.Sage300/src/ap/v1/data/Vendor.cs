using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Velrilin.SystemInterface.Sage300.ap.v1.data
{
    using Newtonsoft.Json;

    public class Vendor
    {
        /// <summary>
        /// AB Number of the entity this vendor record was assigned to. This
        /// value can only be set when adding a new record.
        /// </summary>
        [MaxLength(36)]
        [JsonProperty("AB_Company_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string ABCompanyID { get; set; }
        
        /// <summary>
        /// Account type of the recipient’s bank account. When using the Acumatica
        /// Cloud ERP API endpoint, values are 2=Checking or 3=Savings.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Account_Type", NullValueHandling = NullValueHandling.Ignore)]
        public string AccountType { get; set; }

        /// <summary>
        /// Address for printing on checks, Remittance Advice, etc.
        /// </summary>
        [MaxLength(33)]
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        public string Address1 { get; set; }

        /// <summary>
        /// Address for printing on checks, Remittance Advice, etc.
        /// </summary>
        [MaxLength(33)]
        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        public string Address2 { get; set; }

        /// <summary>
        /// Amount paid to recipient last year. Used for federal 1099 form export.
        /// </summary>
        /// <example>500.00</example>
        [JsonProperty("Amt_Paid_Last_Yr_1099", NullValueHandling = NullValueHandling.Ignore)]
        public string AmtPaidLastYr1099 { get; set; }

        /// <summary>
        /// Amount paid to recipient next year. Used for federal 1099 form
        /// export.
        /// </summary>
        /// <example>500.00</example>
        [JsonProperty("Amt_Paid_Next_Yr_1099", NullValueHandling = NullValueHandling.Ignore)]
        public string AmtPaidNextYr1099 { get; set; }

        /// <summary>
        /// Amount paid to recipient this year. Used for federal 1099 form
        /// export.
        /// </summary>
        /// <example>500.00</example>
        [JsonProperty("Amt_Paid_This_Yr_1099", NullValueHandling = NullValueHandling.Ignore)]
        public string AmtPaidThisYr1099 { get; set; }

        /// <summary>
        /// Name of the insurance company that provides automobile insurance
        /// coverage.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Auto_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        public string AutoInsCompany { get; set; }

        /// <summary>
        /// Effective date of vendor's automobile insurance coverage.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Auto_Ins_Effect_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AutoInsEffectDt { get; set; }

        /// <summary>
        /// Expiration date of vendor's automobile insurance coverage.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Auto_Ins_Expir_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AutoInsExpirDt { get; set; }

        /// <summary>
        /// Vendor's automobile insurance policy limits.
        /// </summary>
        /// <example>500.00</example>
        [JsonProperty("Auto_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string AutoInsLimit { get; set; }

        /// <summary>
        /// Indicates if you can bypass application of user-defined insurance
        /// settings for vendors when you process transactions to this vendor.
        /// </summary>
        [JsonProperty("Auto_Ins_Override")]
        public bool AutoInsOverride { get; set; }

        /// <summary>
        /// Policy number of vendor's automobile insurance coverage.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("Auto_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        public string AutoInsPolicyNum { get; set; }

        /// <summary>
        /// Indicates if you need to obtain proof of this vendor's automobile
        /// insurance coverage.
        /// </summary>
        [JsonProperty("Auto_Ins_Proof_Req")]
        public bool AutoInsProofReq { get; set; }

        /// <summary>
        /// Date proof of automobile insurance coverage was received from this
        /// vendor.
        /// </summary>
        /// <example>2000-06-26T00:00:00-07:00</example>
        [JsonProperty("Auto_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? AutoInsReceivedDt { get; set; }

        /// <summary>
        /// Indicates if proof of automobile insurance for this vendor must
        /// exist before you can process commitments and invoices to it.
        /// </summary>
        [JsonProperty("Auto_Ins_Require_per_Commitment")]
        public bool AutoInsRequireperCommitment { get; set; }

        /// <summary>
        /// Nickname or abbreviation of the bank account used for electronic
        /// payments and prenotification to this vendor. This value must already
        /// exist.
        /// </summary>
        [MaxLength(17)]
        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        public string BankAccount { get; set; }

        /// <summary>
        /// Bank ID of the bank account used for electronic payments and
        /// prenotification to this vendor.When using Acumatica Cloud ERP API end
        /// point, the maximum size of Bank ID is 15.
        /// </summary>
        /// <example>123456</example>
        [JsonProperty("Bank_ID", NullValueHandling = NullValueHandling.Ignore)]
        public int? BankID { get; set; }

        /// <summary>
        /// Business name of vendor that is printed on checks.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Business_Name_Line_1", NullValueHandling = NullValueHandling.Ignore)]
        public string BusinessNameLine1 { get; set; }

        /// <summary>
        /// Second business name line, if any.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Business_Name_Line_2", NullValueHandling = NullValueHandling.Ignore)]
        public string BusinessNameLine2 { get; set; }

        /// <summary>
        /// Any value that you tag to the vendor. You can filter prompts and
        /// option windows using this value almost anywhere in Sage 300 ERP to
        /// streamline processing. This value must already exist.
        /// </summary>
        [MaxLength(3)]
        [JsonProperty("Category", NullValueHandling = NullValueHandling.Ignore)]
        public string Category { get; set; }

        /// <summary>
        /// Both=Pay Type and Commitment and Invoice, Pay Type=Pay Type only.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Check_Stub_Detail", NullValueHandling = NullValueHandling.Ignore)]
        public string CheckStubDetail { get; set; }

        /// <summary>
        /// City already listed under the State. You can print this combination,
        /// or this combination and the ZIP code on payment records.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        public string City { get; set; }

        /// <summary>
        /// Primary email address for this vendor. The maximum size of Primary
        /// Email Address is 50
        /// </summary>
        [MaxLength(50)]
        [JsonProperty("Contact_1_Email_Address", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact1EmailAddress { get; set; }

        /// <summary>
        /// Phone extension of the first contact. The maximum size of Phone
        /// extension of the first contact is 5
        /// </summary>
        [MaxLength(5)]
        [JsonProperty("Contact_1_Extension", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact1Extension { get; set; }

        /// <summary>
        /// Name of the first contact. For example, the bookkeeper, who you
        /// should see first when you call this entity.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Contact_1_Name", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact1Name { get; set; }

        /// <summary>
        /// Phone number of the first contact.
        /// </summary>
        [MaxLength(15)]
        [JsonProperty("Contact_1_Telephone", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact1Telephone { get; set; }

        /// <summary>
        /// Secondary Email Address for this vendor. The maximum size of
        /// Secondary Email Address is 50
        /// </summary>
        [MaxLength(50)]
        [JsonProperty("Contact_2_Email_Address", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact2EmailAddress { get; set; }

        /// <summary>
        /// Phone extension of the second contact. The maximum size of Phone
        /// extension of the second contact is 5
        /// </summary>
        [MaxLength(5)]
        [JsonProperty("Contact_2_Extension", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact2Extension { get; set; }

        /// <summary>
        /// Name of the second contact. For example, the bookkeeper, who you
        /// should see first when you call this entity.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Contact_2_Name", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact2Name { get; set; }

        /// <summary>
        /// Phone number of the second contact.
        /// </summary>
        [MaxLength(15)]
        [JsonProperty("Contact_2_Telephone", NullValueHandling = NullValueHandling.Ignore)]
        public string Contact2Telephone { get; set; }

        /// <summary>
        /// Vendor Cost Code. This value must already exist.
        /// </summary>
        [MaxLength(12)]
        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        public string CostCode { get; set; }

        /// <summary>
        /// Credit card payable account where charges will accumulate.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("Credit_Card_Payable", NullValueHandling = NullValueHandling.Ignore)]
        public string CreditCardPayable { get; set; }

        /// <summary>
        /// Name of the insurance company that provides primary commitment
        /// liability insurance coverage.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Custom_1_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom1InsCompany { get; set; }

        /// <summary>
        /// Effective date of vendor's primary limited liability insurance
        /// coverage.
        /// </summary>
        /// <example>2016-11-26T19:59:28.283-08:00</example>
        [JsonProperty("Custom_1_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom1InsEffectiveDt { get; set; }

        /// <summary>
        /// Expiration date of vendor's primary limited liability insurance
        /// coverage.
        /// </summary>
        /// <example>2016-11-26T19:59:28.283-08:00</example>
        [JsonProperty("Custom_1_Ins_Expiration_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom1InsExpirationDt { get; set; }

        /// <summary>
        /// Vendor's primary limited liability insurance coverage limits.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Custom_1_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom1InsLimit { get; set; }

        /// <summary>
        /// Indicates if you can bypass application of user-defined insurance
        /// settings for vendors when you process transactions to this vendor.
        /// </summary>
        [JsonProperty("Custom_1_Ins_Override")]
        public bool Custom1InsOverride { get; set; }

        /// <summary>
        /// Policy number of vendor's primary limited liability insurance
        /// coverage.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("Custom_1_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom1InsPolicyNum { get; set; }

        /// <summary>
        /// Indicates if you need to obtain proof of vendor's primary limited
        /// liability insurance coverage.
        /// </summary>
        [JsonProperty("Custom_1_Ins_Proof_Req")]
        public bool Custom1InsProofReq { get; set; }

        /// <summary>
        /// Date proof of this vendors primary limited liability insurance
        /// coverage was received.
        /// </summary>
        /// <example>2016-11-26T19:59:28.283-08:00</example>
        [JsonProperty("Custom_1_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom1InsReceivedDt { get; set; }

        /// <summary>
        /// Indicates if proof of primary limited liability commitment insurance
        /// for vendors must exist before you can process commitments and
        /// invoices to them.
        /// </summary>
        [JsonProperty("Custom_1_Ins_Require_per_Commitment")]
        public bool Custom1InsRequireperCommitment { get; set; }

        /// <summary>
        /// Name of the insurance company that provides secondary commitment
        /// liability insurance coverage.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Custom_2_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom2InsCompany { get; set; }

        /// <summary>
        /// Effective date of vendor's secondary limited liability insurance
        /// coverage.
        /// </summary>
        /// <example>2016-10-04T01:03:41.793-07:00</example>
        [JsonProperty("Custom_2_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom2InsEffectiveDt { get; set; }

        /// <summary>
        /// Expiration date of vendor's secondary limited liability insurance
        /// coverage.
        /// </summary>
        /// <example>2016-10-04T01:03:41.793-07:00</example>
        [JsonProperty("Custom_2_Ins_Expiration_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom2InsExpirationDt { get; set; }

        /// <summary>
        /// Vendor's secondary limited liability insurance coverage limits.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Custom_2_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom2InsLimit { get; set; }

        /// <summary>
        /// Indicates if you can bypass application of user-defined insurance
        /// settings for vendors when you process transactions to this vendor.
        /// </summary>
        [JsonProperty("Custom_2_Ins_Override")]
        public bool Custom2InsOverride { get; set; }

        /// <summary>
        /// Policy number of vendor's secondary limited liability commitment
        /// insurance coverage.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("Custom_2_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom2InsPolicyNum { get; set; }

        /// <summary>
        /// Indicates if you need to obtain proof of vendor's secondary limited
        /// liability insurance coverage.
        /// </summary>
        [JsonProperty("Custom_2_Ins_Proof_Req")]
        public bool Custom2InsProofReq { get; set; }

        /// <summary>
        /// Date proof of vendor's secondary limited liability insurance coverage
        /// was received.
        /// </summary>
        /// <example>2016-10-04T01:03:41.793-07:00</example>
        [JsonProperty("Custom_2_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom2InsReceivedDt { get; set; }

        /// <summary>
        /// Indicates if proof of secondary limited liability insurance for this
        /// vendor must exist before you can process commitments and invoices to
        /// this vendor.
        /// </summary>
        [JsonProperty("Custom_2_Ins_Require_per_Commitment")]
        public bool Custom2InsRequireperCommitment { get; set; }

        /// <summary>
        /// Unique customer number of the recipient.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Customer_Number", NullValueHandling = NullValueHandling.Ignore)]
        public string CustomerNumber { get; set; }

        /// <summary>
        /// Last date of this vendor record change.
        /// </summary>
        /// <example>2017-01-20T07:50:18.483-08:00</example>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        /// <summary>
        /// Primary payment type for this vendor, if necessary. Used as the
        /// default payment type when checks are printed.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Default_Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
        public string DefaultPaymentType { get; set; }

        /// <summary>
        /// Number of days, listed from the invoice date, that you can deduct
        /// from the amount due for a prompt payment.
        /// </summary>
        [JsonProperty("Discount_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? DiscountDays { get; set; }

        /// <summary>
        /// Amount of prompt payment Discount from this vendor to total for your
        /// original cost of doing business with this vendor.
        /// </summary>
        [JsonProperty("Discount_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string DiscountPercent { get; set; }

        /// <summary>
        /// Default taxation distribution code used for this vendor. You cannot
        /// use this code on invoices to this vendor. This value must already
        /// exist.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Dist_Code_Default", NullValueHandling = NullValueHandling.Ignore)]
        public string DistCodeDefault { get; set; }

        /// <summary>
        /// Expense account used when printing checks for this vendor.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("Expense_Account", NullValueHandling = NullValueHandling.Ignore)]
        public string ExpenseAccount { get; set; }

        /// <summary>
        /// Fax telephone number for this vendor.
        /// </summary>
        [MaxLength(15)]
        [JsonProperty("Fax_Number", NullValueHandling = NullValueHandling.Ignore)]
        public string FaxNumber { get; set; }

        /// <summary>
        /// First name for printing on checks and EFT notices.
        /// </summary>
        [MaxLength(12)]
        [JsonProperty("First_Name", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        /// <summary>
        /// Name of the type of form this recipient receives.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Form_Type_1099", NullValueHandling = NullValueHandling.Ignore)]
        public string FormType1099 { get; set; }

        /// <summary>
        /// Indicates if you need to obtain proof of vendor's general liability
        /// commitment insurance coverage.
        /// </summary>
        [JsonProperty("Gen_Liab_Ins_Proof_Req")]
        public bool GenLiabInsProofReq { get; set; }

        /// <summary>
        /// Name of the insurance company that provides general liability
        /// commitment insurance coverage.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("GL_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        public string GLInsCompany { get; set; }

        /// <summary>
        /// Effective date of vendor's general liability commitment insurance
        /// coverage.
        /// </summary>
        /// <example>2016-10-04T01:03:41.793-07:00</example>
        [JsonProperty("GL_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GLInsEffectiveDt { get; set; }

        /// <summary>
        /// Expiration date of vendor's general liability commitment insurance
        /// coverage.
        /// </summary>
        /// <example>2016-10-04T01:03:41.793-07:00</example>
        [JsonProperty("GL_Ins_Expiration_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GLInsExpirationDt { get; set; }

        /// <summary>
        /// Vendor's general liability commitment insurance coverage limits.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("GL_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string GLInsLimit { get; set; }

        /// <summary>
        /// Indicates if you can bypass application of user-defined insurance
        /// settings for vendors when you process transactions to this vendor.
        /// </summary>
        [JsonProperty("GL_Ins_Override")]
        public bool GLInsOverride { get; set; }

        /// <summary>
        /// Policy number of vendor's general liability commitment insurance
        /// coverage.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("GL_Ins_Policy_Number", NullValueHandling = NullValueHandling.Ignore)]
        public string GLInsPolicyNumber { get; set; }

        /// <summary>
        /// Date the vendor's general liability commitment insurance form was
        /// received.
        /// </summary>
        /// <example>2016-10-04T01:03:41.793-07:00</example>
        [JsonProperty("GL_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GLInsReceivedDt { get; set; }

        /// <summary>
        /// Indicates if proof of general liability commitment insurance for
        /// this vendor must exist before you can process commitments and
        /// invoices to this vendor.
        /// </summary>
        [JsonProperty("GL_Ins_Require_per_Commitment")]
        public bool GLInsRequireperCommitment { get; set; }

        /// <summary>
        /// Indicates if payments to this vendor are reportable for gross
        /// proceeds paid to attorneys.
        /// </summary>
        [JsonProperty("Gross_proceeds_to_atty")]
        public bool Grossproceedstoatty { get; set; }

        /// <summary>
        /// Gross revenue amount paid to vendor last year.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Gross_revenue", NullValueHandling = NullValueHandling.Ignore)]
        public string Grossrevenue { get; set; }

        /// <summary>
        /// Indicates if you can void and unvoid this vendor.
        /// </summary>
        [JsonProperty("Inactive")]
        public bool Inactive { get; set; }

        /// <summary>
        /// Indicates if this vendor will appear during the payment process.
        /// </summary>
        [JsonProperty("Included_for_Pmt")]
        public bool IncludedforPmt { get; set; }

        /// <summary>
        /// Determines if prompt or input field appears at the
        /// Commitment/Invoice Code 1 field and in the Invcode 1 reports.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Invoice_Code_1_Default", NullValueHandling = NullValueHandling.Ignore)]
        public string InvoiceCode1Default { get; set; }

        /// <summary>
        /// Determines if prompt or input field appears at the
        /// Commitment/Invoice Code 2 field and in the Invcode 2 reports.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Invoice_Code_2_Default", NullValueHandling = NullValueHandling.Ignore)]
        public string InvoiceCode2Default { get; set; }

        /// <summary>
        /// Counter for number used for automatic check numbering.
        /// </summary>
        /// <example>1000</example>
        [JsonProperty("Last_Auto_Number_Used", NullValueHandling = NullValueHandling.Ignore)]
        public int? LastAutoNumberUsed { get; set; }

        /// <summary>
        /// Last check number generated to this vendor.
        /// </summary>
        /// <example>0</example>
        [JsonProperty("Last_Check", NullValueHandling = NullValueHandling.Ignore)]
        public int? LastCheck { get; set; }

        /// <summary>
        /// Amount of the last check generated to this vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Last_Check_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string LastCheckAmount { get; set; }

        /// <summary>
        /// Bank account for the last check issued to this vendor.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Last_Check_Bank_Acct", NullValueHandling = NullValueHandling.Ignore)]
        public string LastCheckBankAcct { get; set; }

        /// <summary>
        /// Date printed on the last check issued to this vendor.
        /// </summary>
        /// <example>1901-12-14T07:45:52-08:01</example>
        [JsonProperty("Last_Check_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastCheckDate { get; set; }

        /// <summary>
        /// Amount of the last invoice for this vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Last_Inv_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string LastInvAmount { get; set; }

        /// <summary>
        /// Date invoiced on the last invoice issued to this vendor.
        /// </summary>
        /// <example>1901-12-14T07:45:52-08:01</example>
        [JsonProperty("Last_Inv_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastInvDate { get; set; }

        /// <summary>
        /// Invoice number of the last invoice issued to this vendor.
        /// </summary>
        [MaxLength(15)]
        [JsonProperty("Last_Invoice", NullValueHandling = NullValueHandling.Ignore)]
        public string LastInvoice { get; set; }

        /// <summary>
        /// Last name or last name of the bookkeeper, whichever is appropriate,
        /// for printing on checks and EFT notices.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Last_Name", NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }

        /// <summary>
        /// Last year's total amount of invoices from the vendor.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Last_Yr_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string LastYrAmount { get; set; }

        /// <summary>
        /// Last year's total amount paid to the vendor.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Last_Yr_Amt_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string LastYrAmtPaid { get; set; }

        /// <summary>
        /// Last year's discounts that were lost by the vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Last_Yr_Disc_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string LastYrDiscLost { get; set; }

        /// <summary>
        /// Last year's discounts offered by the vendor.
        /// </summary>
        /// <example>2.00</example>
        [JsonProperty("Last_Yr_Disc_Ofrd", NullValueHandling = NullValueHandling.Ignore)]
        public string LastYrDiscOfrd { get; set; }

        /// <summary>
        /// Last year's discounts taken from the vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Last_Yr_Disc_Takn", NullValueHandling = NullValueHandling.Ignore)]
        public string LastYrDiscTakn { get; set; }

        /// <summary>
        /// Last Year's amount miscellaneously deducted from Payments to this
        /// vendor to previously deducted.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Last_Yr_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string LastYrMiscDeduction { get; set; }

        /// <summary>
        /// Middle initial for printing on checks and EFT notices.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("Middle_Initial", NullValueHandling = NullValueHandling.Ignore)]
        public string MiddleInitial { get; set; }

        /// <summary>
        /// Vendor's Miscellaneous deduction amount from Payments.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Misc_Deduction_Rate", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeductionRate { get; set; }

        /// <summary>
        /// Vendor's Amount already Miscellaneously Deducted from Payments.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Misc_Deduction_Withheld", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeductionWithheld { get; set; }

        /// <summary>
        /// Amount to deduct from the account during misc deductions run.
        /// </summary>
        /// <example>1223</example>
        [JsonProperty("Misc_Deduction2_Amt_Deducted_Last_Yr", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2AmtDeductedLastYr { get; set; }

        /// <summary>
        /// Amount to deduct from the account during misc deductions run.
        /// </summary>
        /// <example>600.00</example>
        [JsonProperty("Misc_Deduction2_Amt_Deducted_Next_Yr", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2AmtDeductedNextYr { get; set; }

        /// <summary>
        /// Amount to deduct from the account during misc deductions run.
        /// </summary>
        /// <example>600.00</example>
        [JsonProperty("Misc_Deduction2_Amt_Deducted_This_Yr", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2AmtDeductedThisYr { get; set; }

        /// <summary>
        /// Amount to deduct from the account during misc deductions run.
        /// </summary>
        /// <example>5.00</example>
        [JsonProperty("Misc_Deduction2_Rate", NullValueHandling = NullValueHandling.Ignore)]
        public string MiscDeduction2Rate { get; set; }

        /// <summary>
        /// Vendor's full name, printed as it would appear in the Payables banner
        /// and Remittance Advice.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Next year's total amount of invoices from the vendor.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Next_Yr_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string NextYrAmount { get; set; }

        /// <summary>
        /// Next year's total amount paid to the vendor.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Next_Yr_Amt_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string NextYrAmtPaid { get; set; }

        /// <summary>
        /// Next year's discounts that were lost by the vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Next_Yr_Disc_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string NextYrDiscLost { get; set; }

        /// <summary>
        /// Next year's discounts offered by the vendor.
        /// </summary>
        /// <example>2.00</example>
        [JsonProperty("Next_Yr_Disc_Ofrd", NullValueHandling = NullValueHandling.Ignore)]
        public string NextYrDiscOfrd { get; set; }

        /// <summary>
        /// Next year's discounts taken from the vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Next_Yr_Disc_Takn", NullValueHandling = NullValueHandling.Ignore)]
        public string NextYrDiscTakn { get; set; }

        /// <summary>
        /// Next Year's amount miscellaneously deducted from Payments to this
        /// vendor to previously deducted.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Next_Yr_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string NextYrMiscDeduction { get; set; }

        /// <summary>
        /// Indicates if you need one check per
        /// Commitment/Invoice.This option only applies at the current vendor
        /// level.
        /// </summary>
        [JsonProperty("One_Invoice_per_Check")]
        public bool OneInvoiceperCheck { get; set; }

        /// <summary>
        /// Indicates if payments to this vendor will be on hold.
        /// </summary>
        /// <example>1</example>
        [JsonProperty("Onhold_Status", NullValueHandling = NullValueHandling.Ignore)]
        public int? OnholdStatus { get; set; }

        /// <summary>
        /// Amount of payments made to this vendor by credit card.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Open_Payments_by_CC", NullValueHandling = NullValueHandling.Ignore)]
        public string OpenPaymentsbyCC { get; set; }

        /// <summary>
        /// Operator who made the last change to this vendor.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string OperatorStamp { get; set; }

        /// <summary>
        /// Vendor's amount not yet paid.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Outstndg_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string OutstndgAmount { get; set; }

        /// <summary>
        /// Vendor's discount not yet used.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Outstndg_Discount", NullValueHandling = NullValueHandling.Ignore)]
        public string OutstndgDiscount { get; set; }

        /// <summary>
        /// Number of days, listed from the invoice date, that you can take to
        /// pay the invoice and not loss your credit.
        /// </summary>
        [JsonProperty("Payment_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? PaymentDays { get; set; }

        /// <summary>
        /// Payment reference number that you want to include on the Electronic
        /// Funds Transfer payment file for this vendor. Not used by most banks
        /// when they import the EFT payment files.
        /// </summary>
        [MaxLength(18)]
        [JsonProperty("Payment_Reference", NullValueHandling = NullValueHandling.Ignore)]
        public string PaymentReference { get; set; }

        /// <summary>
        /// Amount paid by checks to this vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Pmt_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtAmount { get; set; }

        /// <summary>
        /// Whether to count payment days by the Number of Days or Date of the
        /// Months.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Pmt_Days_Type", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtDaysType { get; set; }

        /// <summary>
        /// Total discounts deducted from payments to this vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Pmt_Discount", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtDiscount { get; set; }

        /// <summary>
        /// Amount miscellaneously deducted from Payments to this vendor to
        /// previously deducted.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Pmt_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtMiscDeduction { get; set; }

        /// <summary>
        /// Monetary amount of retainage to hold to apply during the payment
        /// process.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("Pmt_Retainage_to_Hold", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtRetainagetoHold { get; set; }

        /// <summary>
        /// Monetary amount of retainage to pay to apply during the payment
        /// process.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Pmt_Retainage_to_Pay", NullValueHandling = NullValueHandling.Ignore)]
        public string PmtRetainagetoPay { get; set; }

        /// <summary>
        /// Tax amount you prefill this vendor. You can change this amount when
        /// you enter payments.
        /// </summary>
        /// <example>0.00</example>
        [MaxLength(20)]
        [JsonProperty("Prefilled_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PrefilledTaxAmount { get; set; }

        /// <summary>
        /// Date you last pre-noted this vendor's electronic bank account.
        /// </summary>
        /// <example>2019-02-20T09:37:16.813-08:00</example>
        [JsonProperty("Prenote_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? PrenoteDate { get; set; }

        /// <summary>
        /// Indicates if you pre-noted the electronic bank account for this
        /// vendor. Pre-noting an EFT account validates the bank account number,
        /// bank branch ID, and account type you receive from your vendor at the
        /// bank.
        /// </summary>
        [JsonProperty("Prenote_Only")]
        public bool PrenoteOnly { get; set; }

        /// <summary>
        /// Indicates if this vendor will receive a 1099 tax form.
        /// </summary>
        [JsonProperty("Receives_Form_1099")]
        public bool ReceivesForm1099 { get; set; }

        /// <summary>
        /// Indicates if this vendor will receive a T5018 form.
        /// </summary>
        [JsonProperty("Receives_Form_T5018")]
        public bool ReceivesFormT5018 { get; set; }

        /// <summary>
        /// Indicates if you need to obtain lien waivers from this vendor.
        /// </summary>
        [JsonProperty("Receives_Lien_Waiver")]
        public bool ReceivesLienWaiver { get; set; }

        /// <summary>
        /// Unique number of the recipient's account in the vendors entity,
        /// usually allocated by the recipient and indicated on each payment.
        /// </summary>
        [MaxLength(15)]
        [JsonProperty("Recipient_Account_Number", NullValueHandling = NullValueHandling.Ignore)]
        public string RecipientAccountNumber { get; set; }

        /// <summary>
        /// Unique ID of the payee that you obtain from the vendor. This
        /// information is optional for product entities that pay vendors.
        /// </summary>
        [MaxLength(15)]
        [JsonProperty("Recipient_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string RecipientID { get; set; }

        /// <summary>
        /// Tax ID name associated with the vendors recipient ID.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Recipient_Tax_ID_Name", NullValueHandling = NullValueHandling.Ignore)]
        public string RecipientTaxIDName { get; set; }

        /// <summary>
        /// Person, Company, Government and so on.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Recipient_Type", NullValueHandling = NullValueHandling.Ignore)]
        public string RecipientType { get; set; }

        /// <summary>
        /// Amount of retainage being held from the current vendor.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("Retainage_Being_Held", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainageBeingHeld { get; set; }

        /// <summary>
        /// Indicates if the IRS received the incorrect or missing vendor
        /// taxpayer ID information from the Payable department and requires a
        /// second notice for that information.
        /// </summary>
        [JsonProperty("Second_TIN_Notice")]
        public bool SecondTINNotice { get; set; }

        /// <summary>
        /// Social insurance number of the recipient.
        /// </summary>
        /// <example>123456</example>
        [JsonProperty("Social_Insurance_Number", NullValueHandling = NullValueHandling.Ignore)]
        public int? SocialInsuranceNumber { get; set; }

        /// <summary>
        /// State already listed under the city. You can print this combination,
        /// or this combination and the ZIP code on payment records.
        /// </summary>
        [MaxLength(4)]
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        public string State { get; set; }

        /// <summary>
        /// Primary Telephone number for this vendor.
        /// </summary>
        [MaxLength(15)]
        [JsonProperty("Telephone", NullValueHandling = NullValueHandling.Ignore)]
        public string Telephone { get; set; }

        /// <summary>
        /// Time the last recorded change was made to the vendor record, based
        /// on a 24-hour clock.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        /// <summary>
        /// Name on the vendors bank account.
        /// </summary>
        [MaxLength(32)]
        [JsonProperty("Title_of_Account", NullValueHandling = NullValueHandling.Ignore)]
        public string TitleofAccount { get; set; }

        /// <summary>
        /// Type of this vendor.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        /// <summary>
        /// Effective date of vendors umbrella liability insurance coverage.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Umb_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UmbInsEffectiveDt { get; set; }

        /// <summary>
        /// Expiration date of vendors umbrella liability insurance coverage.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Umb_Ins_Expir_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UmbInsExpirDt { get; set; }

        /// <summary>
        /// Policy number of vendor's umbrella liability insurance coverage.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("Umb_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        public string UmbInsPolicyNum { get; set; }

        /// <summary>
        /// Date proof of this vendor's umbrella liability insurance coverage was
        /// received.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Umb_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? UmbInsReceivedDt { get; set; }

        /// <summary>
        /// Indicates if umbrella commitment insurance proof for vendors must
        /// exist before you can process commitments and invoices to them.
        /// </summary>
        [JsonProperty("Umb_Ins_Require_per_Commitment")]
        public bool UmbInsRequireperCommitment { get; set; }

        /// <summary>
        /// Name of the insurance company that provides umbrella liability
        /// insurance coverage.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Umbrella_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        public string UmbrellaInsCompany { get; set; }

        /// <summary>
        /// Vendor's umbrella liability insurance coverage.
        /// </summary>
        /// <example>50.00</example>
        [JsonProperty("Umbrella_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string UmbrellaInsLimit { get; set; }

        /// <summary>
        /// Indicates if you can bypass application of user-defined insurance
        /// settings for vendors when you process transactions to this vendor.
        /// </summary>
        [JsonProperty("Umbrella_Ins_Override")]
        public bool UmbrellaInsOverride { get; set; }

        /// <summary>
        /// Indicates if you need to obtain proof of umbrella liability
        /// insurance coverage from the vendor.
        /// </summary>
        [JsonProperty("Umbrella_Ins_Proof_Req")]
        public bool UmbrellaInsProofReq { get; set; }

        /// <summary>
        /// Unique number of the entity you do some kind of business with.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("Vendor")]
        public string VendorVendor { get; set; }

        /// <summary>
        /// This is a system field used for tracking the back to the VENDORFIELDS
        /// field definition (keyID) for .LinksSQL.
        /// </summary>
        [MaxLength(15999)]
        [JsonProperty("Vendor_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        public string VendorFileLinks { get; set; }

        /// <summary>
        /// Vendor's remarks.
        /// </summary>
        [MaxLength(15999)]
        [JsonProperty("Vendor_Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string VendorNotes { get; set; }

        /// <summary>
        /// Determines the General Ledger account for the class of vendor. This
        /// value must be an existing general ledger account.
        /// </summary>
        [MaxLength(6)]
        [JsonProperty("Vendor_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        public string VendorTaxGroup { get; set; }

        /// <summary>
        /// Effective date of vendors workers compensation insurance coverage.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Work_Comp_Effect_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? WorkCompEffectDt { get; set; }

        /// <summary>
        /// Expiration date of vendor's workers compensation insurance coverage.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Work_Comp_Expir_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? WorkCompExpirDt { get; set; }

        /// <summary>
        /// Name of the insurance company that provides Workers compensation
        /// liability insurance coverage.
        /// </summary>
        [MaxLength(30)]
        [JsonProperty("Work_Comp_Ins_Cmpany", NullValueHandling = NullValueHandling.Ignore)]
        public string WorkCompInsCmpany { get; set; }

        /// <summary>
        /// Vendors workers compensation insurance coverage limits.
        /// </summary>
        /// <example>50.00</example>
        [JsonProperty("Work_Comp_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string WorkCompInsLimit { get; set; }

        /// <summary>
        /// Indicates if you can bypass application of user-defined insurance
        /// settings for vendors when you process transactions to this vendor.
        /// </summary>
        [JsonProperty("Work_Comp_Ins_Override")]
        public bool WorkCompInsOverride { get; set; }

        /// <summary>
        /// Indicates if you need to obtain proof of workers compensation
        /// insurance coverage from the vendor, employee, or subcontractor you
        /// do work for.
        /// </summary>
        [JsonProperty("Work_Comp_Ins_Proof_Req")]
        public bool WorkCompInsProofReq { get; set; }

        /// <summary>
        /// Date proof of vendor's workers compensation insurance coverage was
        /// received.
        /// </summary>
        /// <example>2016-11-26T10:38:59.13-08:00</example>
        [JsonProperty("Work_Comp_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? WorkCompInsReceivedDt { get; set; }

        /// <summary>
        /// Policy number of vendor's workers compensation insurance coverage.
        /// </summary>
        [MaxLength(25)]
        [JsonProperty("Work_Comp_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        public string WorkCompPolicyNum { get; set; }

        /// <summary>
        /// Indicates if workers compensation insurance proof for vendors must
        /// exist before you can process commitments and invoices to them.
        /// </summary>
        [JsonProperty("Work_Comp_Require_per_Commitment")]
        public bool WorkCompRequireperCommitment { get; set; }

        /// <summary>
        /// Amount of Payments to that vendor for this fiscal year.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("YTD_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string YTDAmount { get; set; }

        /// <summary>
        /// Amount of this years discounts that were lost by the vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("YTD_Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string YTDDiscountLost { get; set; }

        /// <summary>
        /// Amount of this year's discounts offered to vendors.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("YTD_Discount_Offered", NullValueHandling = NullValueHandling.Ignore)]
        public string YTDDiscountOffered { get; set; }

        /// <summary>
        /// Amount of this years discounts that taken from the vendor.
        /// </summary>
        /// <example>0.00</example>
        [JsonProperty("YTD_Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
        public string YTDDiscountTaken { get; set; }

        /// <summary>
        /// This years amount miscellaneously deducted from Payments to this
        /// vendor to previously deducted.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("YTD_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string YTDMiscDeduction { get; set; }

        /// <summary>
        /// Amount of payments made to the vendor this fiscal year.
        /// </summary>
        /// <example>2001.00</example>
        [JsonProperty("YTD_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string YTDPaid { get; set; }

        /// <summary>
        /// ZIP code already listed under the State. You can print this
        /// combination, or this combination and the City code on payment
        /// records.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("ZIP", NullValueHandling = NullValueHandling.Ignore)]
        public string ZIP { get; set; }
    }
}
