/*
 * Holds one accounts payable vendor record as a flat set of nullable properties that
 * Newtonsoft.Json reads from and writes to a JSON object. Each property maps to the key given in
 * its JsonProperty attribute, so the wire names come from those attribute strings and not from the
 * C# names. Every property starts as null and stays so until a JSON key or a caller sets it. Most
 * properties use NullValueHandling.Ignore, which leaves them out of written JSON while null. The
 * DataAnnotations MaxLength limits take effect only when a validator runs over the object.
 */
namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    /// <summary>
    /// A plain data holder with no logic. It does not convert the text amounts to numbers and does
    /// not link related fields, such as a policy's effective and expiration dates. Any such rule
    /// has to be kept by the code that fills or reads the object.
    /// </summary>
    public class VendorModel
    {
        /// <summary>
        /// Sets nothing, so every property starts null. Newtonsoft.Json creates the instance
        /// through this public parameterless constructor and then assigns each matched key.
        /// Replacing it with a constructor that takes parameters would change how deserialization
        /// builds the object.
        /// </summary>
        public VendorModel()
        {
          
        }

        #region Other Properties

        /// <summary>
        /// For this integer group, a null value produces no Bank_ID key in the output. A JSON null
        /// on input is skipped, so the current value stays. That matters when JSON is populated
        /// into an existing instance rather than a new one.
        /// </summary>
        [JsonProperty("Bank_ID", NullValueHandling = NullValueHandling.Ignore)]
        public int? Bank_ID { get; set; }

        [JsonProperty("Last_Auto_Number_Used", NullValueHandling = NullValueHandling.Ignore)]
        public int? Last_Auto_Number_Used { get; set; }

        /// <summary>
        /// Holds a whole number only; a JSON value that cannot be read as an Int32 fails
        /// deserialization instead of being kept as text.
        /// </summary>
        [JsonProperty("Last_Check", NullValueHandling = NullValueHandling.Ignore)]
        public int? Last_Check { get; set; }

        /// <summary>
        /// Kept as a plain integer. Nothing here limits it to a set of codes, so any Int32 in the
        /// JSON is stored as given.
        /// </summary>
        [JsonProperty("Onhold_Status", NullValueHandling = NullValueHandling.Ignore)]
        public int? Onhold_Status { get; set; }
        [JsonProperty("Payment_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? Payment_Days { get; set; }
        /// <summary>
        /// Stored as int?, so it holds only a numeric value within the Int32 range and keeps no
        /// leading zeros. A value read as 12345678 is written back as 12345678, never with a zero
        /// in front.
        /// </summary>
        [JsonProperty("Social_Insurance_Number", NullValueHandling = NullValueHandling.Ignore)]
        public int? Social_Insurance_Number { get; set; }
        #endregion

        #region Boolean properties

        /// <summary>
        /// The boolean flags are tri-state: null means the key was absent or null, which is not the
        /// same as false. They have no NullValueHandling setting, so they follow the serializer's
        /// settings. Under the defaults, an unset flag is written as "Auto_Ins_Override": null, and
        /// a JSON null on read sets the flag back to null.
        /// </summary>
        [JsonProperty("Auto_Ins_Override")]
        public bool? Auto_Ins_Override { get; set; }

        [JsonProperty("Auto_Ins_Proof_Req")]
        public bool? Auto_Ins_Proof_Req { get; set; }

        [JsonProperty("Auto_Ins_Require_per_Commitment")]
        public bool? Auto_Ins_Require_per_Commitment { get; set; }

        /// <summary>
        /// The Custom_1 and Custom_2 flags repeat the Auto_Ins set of Override, Proof_Req and
        /// Require_per_Commitment. Each key is a fixed literal, so code that builds key names from
        /// a pattern must match these exact strings.
        /// </summary>
        [JsonProperty("Custom_1_Ins_Override")]
        public bool? Custom_1_Ins_Override { get; set; }

        [JsonProperty("Custom_1_Ins_Proof_Req")]
        public bool? Custom_1_Ins_Proof_Req { get; set; }

        [JsonProperty("Custom_1_Ins_Require_per_Commitment")]
        public bool? Custom_1_Ins_Require_per_Commitment { get; set; }

        [JsonProperty("Custom_2_Ins_Override")]
        public bool? Custom_2_Ins_Override { get; set; }

        [JsonProperty("Custom_2_Ins_Proof_Req")]
        public bool? Custom_2_Ins_Proof_Req { get; set; }

        [JsonProperty("Custom_2_Ins_Require_per_Commitment")]
        public bool? Custom_2_Ins_Require_per_Commitment { get; set; }

        /// <summary>
        /// Sits with the GL_Ins_ flags below but uses the Gen_Liab_ prefix. The JSON key is exactly
        /// this attribute text, so a lookup built from the GL_Ins_ pattern will not find it.
        /// </summary>
        [JsonProperty("Gen_Liab_Ins_Proof_Req")]
        public bool? Gen_Liab_Ins_Proof_Req { get; set; }

        [JsonProperty("GL_Ins_Override")]
        public bool? GL_Ins_Override { get; set; }

        [JsonProperty("GL_Ins_Require_per_Commitment")]
        public bool? GL_Ins_Require_per_Commitment { get; set; }

        [JsonProperty("Gross_proceeds_to_atty")]
        public bool? Gross_proceeds_to_atty { get; set; }

        /// <summary>
        /// Because this is bool?, a test such as Inactive == true treats both null and false as not
        /// inactive. Calling Inactive.Value when the key was absent throws
        /// InvalidOperationException.
        /// </summary>
        [JsonProperty("Inactive")]
        public bool? Inactive { get; set; }

        [JsonProperty("Included_for_Pmt")]
        public bool? Included_for_Pmt { get; set; }

        [JsonProperty("One_Invoice_per_Check")]
        public bool? One_Invoice_per_Check { get; set; }

        [JsonProperty("Prenote_Only")]
        public bool? Prenote_Only { get; set; }

        [JsonProperty("Receives_Form_1099")]
        public bool? Receives_Form_1099 { get; set; }

        [JsonProperty("Receives_Form_T5018")]
        public bool? Receives_Form_T5018 { get; set; }

        [JsonProperty("Receives_Lien_Waiver")]
        public bool? Receives_Lien_Waiver { get; set; }

        [JsonProperty("Second_TIN_Notice")]
        public bool? Second_TIN_Notice { get; set; }

        /// <summary>
        /// The umbrella flags mix two prefixes, Umb_ here and Umbrella_ in the next two. Each key
        /// is matched by its own literal text.
        /// </summary>
        [JsonProperty("Umb_Ins_Require_per_Commitment")]
        public bool? Umb_Ins_Require_per_Commitment { get; set; }

        [JsonProperty("Umbrella_Ins_Override")]
        public bool? Umbrella_Ins_Override { get; set; }

        [JsonProperty("Umbrella_Ins_Proof_Req")]
        public bool? Umbrella_Ins_Proof_Req { get; set; }

        [JsonProperty("Work_Comp_Ins_Override")]
        public bool? Work_Comp_Ins_Override { get; set; }

        [JsonProperty("Work_Comp_Ins_Proof_Req")]
        public bool? Work_Comp_Ins_Proof_Req { get; set; }

        /// <summary>
        /// Unlike the other Require_per_Commitment flags, this key has no Ins_ part. Code that
        /// pairs it with Work_Comp_Ins_Override must use the name as written.
        /// </summary>
        [JsonProperty("Work_Comp_Require_per_Commitment")]
        public bool? Work_Comp_Require_per_Commitment { get; set; }

        #endregion

        #region String properties

        /// <summary>
        /// MaxLength(36) is checked only when something reads the attribute, such as
        /// Validator.TryValidateObject with validateAllProperties set to true. Newtonsoft.Json
        /// stores a longer string without complaint.
        /// </summary>
        [JsonProperty("AB_Company_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(36)]
        public string AB_Company_ID { get; set; }

        [JsonProperty("Account_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Account_Type { get; set; }

        /// <summary>
        /// Both address lines share a 33-character limit. Nothing here truncates, so a 34-character
        /// line is stored whole and fails only when validated.
        /// </summary>
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string Address_1 { get; set; }

        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(33)]
        public string Address_2 { get; set; }

        /// <summary>
        /// Amounts in this class are strings, so any arithmetic first needs an explicit parse by
        /// the caller. If the JSON carries a number such as 1234.5, Newtonsoft.Json stores its text
        /// "1234.5" and writes it back as a quoted string. These amount fields carry no MaxLength.
        /// </summary>
        [JsonProperty("Amt_Paid_Last_Yr_1099", NullValueHandling = NullValueHandling.Ignore)]
        public string Amt_Paid_Last_Yr_1099 { get; set; }

        [JsonProperty("Amt_Paid_Next_Yr_1099", NullValueHandling = NullValueHandling.Ignore)]
        public string Amt_Paid_Next_Yr_1099 { get; set; }

        [JsonProperty("Amt_Paid_This_Yr_1099", NullValueHandling = NullValueHandling.Ignore)]
        public string Amt_Paid_This_Yr_1099 { get; set; }

        [JsonProperty("Auto_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Auto_Ins_Company { get; set; }

        /// <summary>
        /// Newtonsoft.Json parses date text into DateTime. Under its default settings, the
        /// DateTimeKind of the result depends on whether the text carries Z, an offset or no zone.
        /// Dates from mixed sources may therefore differ in kind when compared.
        /// </summary>
        [JsonProperty("Auto_Ins_Effect_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Auto_Ins_Effect_Dt { get; set; }

        /// <summary>
        /// Nothing ties this to the effective date, so an expiration earlier than the effective
        /// date is stored as given.
        /// </summary>
        [JsonProperty("Auto_Ins_Expir_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Auto_Ins_Expir_Dt { get; set; }

        /// <summary>
        /// Each insurance limit is free text with no length bound, unlike the company and policy
        /// number fields around it.
        /// </summary>
        [JsonProperty("Auto_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Auto_Ins_Limit { get; set; }

        [JsonProperty("Auto_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Auto_Ins_Policy_Num { get; set; }

        [JsonProperty("Auto_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Auto_Ins_Received_Dt { get; set; }

        /// <summary>
        /// As a string, this keeps leading zeros, unlike the int? fields in the first group. The
        /// 17-character limit applies only under validation.
        /// </summary>
        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(17)]
        public string Bank_Account { get; set; }

        [JsonProperty("Business_Name_Line_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Business_Name_Line_1 { get; set; }

        [JsonProperty("Business_Name_Line_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Business_Name_Line_2 { get; set; }

        /// <summary>
        /// The tightest code field besides Middle_Initial. "ABCD" would fail validation at
        /// MaxLength(3) but is still stored if no validator runs.
        /// </summary>
        [JsonProperty("Category", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category { get; set; }

        [JsonProperty("Check_Stub_Detail", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Check_Stub_Detail { get; set; }

        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string City { get; set; }

        /// <summary>
        /// Only the length is constrained. There is no EmailAddress attribute, so any text up to 50
        /// characters passes validation.
        /// </summary>
        [JsonProperty("Contact_1_Email_Address", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string Contact_1_Email_Address { get; set; }

        [JsonProperty("Contact_1_Extension", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string Contact_1_Extension { get; set; }

        [JsonProperty("Contact_1_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Contact_1_Name { get; set; }

        /// <summary>
        /// Phone numbers are plain text limited to 15 characters. Formatting such as dashes counts
        /// toward that limit, and the extension is kept apart in its own 5-character field.
        /// </summary>
        [JsonProperty("Contact_1_Telephone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Contact_1_Telephone { get; set; }

        [JsonProperty("Contact_2_Email_Address", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string Contact_2_Email_Address { get; set; }

        [JsonProperty("Contact_2_Extension", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string Contact_2_Extension { get; set; }

        [JsonProperty("Contact_2_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Contact_2_Name { get; set; }

        [JsonProperty("Contact_2_Telephone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Contact_2_Telephone { get; set; }

        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Cost_Code { get; set; }

        [JsonProperty("Credit_Card_Payable", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Credit_Card_Payable { get; set; }

        [JsonProperty("Custom_1_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Custom_1_Ins_Company { get; set; }

        /// <summary>
        /// The Custom_1 and Custom_2 date keys end in Effective_Dt and Expiration_Dt, while the
        /// auto keys use Effect_Dt and Expir_Dt. The naming differs across coverages and must be
        /// matched key by key.
        /// </summary>
        [JsonProperty("Custom_1_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_1_Ins_Effective_Dt { get; set; }

        [JsonProperty("Custom_1_Ins_Expiration_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_1_Ins_Expiration_Dt { get; set; }

        [JsonProperty("Custom_1_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom_1_Ins_Limit { get; set; }

        [JsonProperty("Custom_1_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Custom_1_Ins_Policy_Num { get; set; }

        [JsonProperty("Custom_1_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_1_Ins_Received_Dt { get; set; }

        [JsonProperty("Custom_2_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Custom_2_Ins_Company { get; set; }

        [JsonProperty("Custom_2_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_2_Ins_Effective_Dt { get; set; }

        [JsonProperty("Custom_2_Ins_Expiration_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_2_Ins_Expiration_Dt { get; set; }

        [JsonProperty("Custom_2_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom_2_Ins_Limit { get; set; }

        [JsonProperty("Custom_2_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Custom_2_Ins_Policy_Num { get; set; }

        [JsonProperty("Custom_2_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_2_Ins_Received_Dt { get; set; }

        [JsonProperty("Customer_Number", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Customer_Number { get; set; }

        /// <summary>
        /// A DateTime? sitting among the string properties. A JSON null leaves an existing value
        /// untouched, as for the other Ignore properties.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        [JsonProperty("Default_Payment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Default_Payment_Type { get; set; }

        /// <summary>
        /// A whole-number day count kept as int? even though it sits in the string group. A text
        /// value that does not parse as an integer fails deserialization.
        /// </summary>
        [JsonProperty("Discount_Days", NullValueHandling = NullValueHandling.Ignore)]
        public int? Discount_Days { get; set; }

        /// <summary>
        /// Held as text, so "2" and "2.00" compare unequal as strings even though they are the same
        /// number. Compare numerically only after parsing.
        /// </summary>
        [JsonProperty("Discount_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string Discount_Percent { get; set; }

        [JsonProperty("Dist_Code_Default", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Dist_Code_Default { get; set; }

        [JsonProperty("Expense_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Expense_Account { get; set; }

        [JsonProperty("Fax_Number", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Fax_Number { get; set; }

        /// <summary>
        /// The name parts have different limits: 12 characters for the first name, 1 for the middle
        /// initial and 20 for the last name. A combined display name is not built here.
        /// </summary>
        [JsonProperty("First_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string First_Name { get; set; }

        [JsonProperty("Form_Type_1099", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Form_Type_1099 { get; set; }

        [JsonProperty("GL_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string GL_Ins_Company { get; set; }

        [JsonProperty("GL_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GL_Ins_Effective_Dt { get; set; }

        [JsonProperty("GL_Ins_Expiration_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GL_Ins_Expiration_Dt { get; set; }

        [JsonProperty("GL_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string GL_Ins_Limit { get; set; }

        /// <summary>
        /// This policy key ends in _Number, while the other coverages end in _Num. Each is matched
        /// by its own attribute text.
        /// </summary>
        [JsonProperty("GL_Ins_Policy_Number", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string GL_Ins_Policy_Number { get; set; }

        [JsonProperty("GL_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? GL_Ins_Received_Dt { get; set; }

        [JsonProperty("Gross_revenue", NullValueHandling = NullValueHandling.Ignore)]
        public string Gross_revenue { get; set; }

        [JsonProperty("Invoice_Code_1_Default", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Invoice_Code_1_Default { get; set; }

        [JsonProperty("Invoice_Code_2_Default", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Invoice_Code_2_Default { get; set; }

        [JsonProperty("Last_Check_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Check_Amount { get; set; }

        [JsonProperty("Last_Check_Bank_Acct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Last_Check_Bank_Acct { get; set; }

        [JsonProperty("Last_Check_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Check_Date { get; set; }

        [JsonProperty("Last_Inv_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Inv_Amount { get; set; }

        [JsonProperty("Last_Inv_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Inv_Date { get; set; }

        [JsonProperty("Last_Invoice", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Last_Invoice { get; set; }

        /// <summary>
        /// Limited to 20 characters under validation. It sits apart from the separate 30-character
        /// Name property, and the model keeps no link between them.
        /// </summary>
        [JsonProperty("Last_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Last_Name { get; set; }

        [JsonProperty("Last_Yr_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Yr_Amount { get; set; }

        [JsonProperty("Last_Yr_Amt_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Yr_Amt_Paid { get; set; }

        [JsonProperty("Last_Yr_Disc_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Yr_Disc_Lost { get; set; }

        [JsonProperty("Last_Yr_Disc_Ofrd", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Yr_Disc_Ofrd { get; set; }

        [JsonProperty("Last_Yr_Disc_Takn", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Yr_Disc_Takn { get; set; }

        [JsonProperty("Last_Yr_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Yr_Misc_Deduction { get; set; }

        /// <summary>
        /// MaxLength(1) makes any text longer than one character, such as "AB", fail validation. An
        /// empty string passes.
        /// </summary>
        [JsonProperty("Middle_Initial", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Middle_Initial { get; set; }

        [JsonProperty("Misc_Deduction_Rate", NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Deduction_Rate { get; set; }

        [JsonProperty("Misc_Deduction_Withheld", NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Deduction_Withheld { get; set; }

        /// <summary>
        /// The Misc_Deduction2 amounts come as a last-year, this-year and next-year trio of
        /// strings. The model does not roll values from one year to the next.
        /// </summary>
        [JsonProperty("Misc_Deduction2_Amt_Deducted_Last_Yr", NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Deduction2_Amt_Deducted_Last_Yr { get; set; }

        [JsonProperty("Misc_Deduction2_Amt_Deducted_Next_Yr", NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Deduction2_Amt_Deducted_Next_Yr { get; set; }

        [JsonProperty("Misc_Deduction2_Amt_Deducted_This_Yr", NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Deduction2_Amt_Deducted_This_Yr { get; set; }

        [JsonProperty("Misc_Deduction2_Rate", NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Deduction2_Rate { get; set; }

        /// <summary>
        /// Name and Vendor are the only string properties without NullValueHandling.Ignore. Under
        /// default serializer settings they are always written, as null when unset, and a JSON null
        /// on read overwrites an existing value.
        /// </summary>
        [JsonProperty("Name")]
        [MaxLength(30)]
        public string Name { get; set; }

        [JsonProperty("Next_Yr_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Next_Yr_Amount { get; set; }

        [JsonProperty("Next_Yr_Amt_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string Next_Yr_Amt_Paid { get; set; }

        [JsonProperty("Next_Yr_Disc_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string Next_Yr_Disc_Lost { get; set; }

        [JsonProperty("Next_Yr_Disc_Ofrd", NullValueHandling = NullValueHandling.Ignore)]
        public string Next_Yr_Disc_Ofrd { get; set; }

        [JsonProperty("Next_Yr_Disc_Takn", NullValueHandling = NullValueHandling.Ignore)]
        public string Next_Yr_Disc_Takn { get; set; }

        [JsonProperty("Next_Yr_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string Next_Yr_Misc_Deduction { get; set; }

        [JsonProperty("Open_Payments_by_CC", NullValueHandling = NullValueHandling.Ignore)]
        public string Open_Payments_by_CC { get; set; }

        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }

        [JsonProperty("Outstndg_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Outstndg_Amount { get; set; }

        [JsonProperty("Outstndg_Discount", NullValueHandling = NullValueHandling.Ignore)]
        public string Outstndg_Discount { get; set; }

        /// <summary>
        /// A reference limited to 18 characters, kept as text so its exact characters, including
        /// leading zeros, are preserved.
        /// </summary>
        [JsonProperty("Payment_Reference", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(18)]
        public string Payment_Reference { get; set; }

        [JsonProperty("Pmt_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Pmt_Amount { get; set; }

        [JsonProperty("Pmt_Days_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Pmt_Days_Type { get; set; }

        [JsonProperty("Pmt_Discount", NullValueHandling = NullValueHandling.Ignore)]
        public string Pmt_Discount { get; set; }

        [JsonProperty("Pmt_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string Pmt_Misc_Deduction { get; set; }

        [JsonProperty("Pmt_Retainage_to_Hold", NullValueHandling = NullValueHandling.Ignore)]
        public string Pmt_Retainage_to_Hold { get; set; }

        [JsonProperty("Pmt_Retainage_to_Pay", NullValueHandling = NullValueHandling.Ignore)]
        public string Pmt_Retainage_to_Pay { get; set; }

        /// <summary>
        /// Unlike the other amount strings, this one has a MaxLength. A value longer than 20
        /// characters fails validation even though the other amounts have no bound.
        /// </summary>
        [JsonProperty("Prefilled_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Prefilled_Tax_Amount { get; set; }

        [JsonProperty("Prenote_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Prenote_Date { get; set; }

        [JsonProperty("Recipient_Account_Number", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Recipient_Account_Number { get; set; }

        [JsonProperty("Recipient_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Recipient_ID { get; set; }

        [JsonProperty("Recipient_Tax_ID_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Recipient_Tax_ID_Name { get; set; }

        [JsonProperty("Recipient_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Recipient_Type { get; set; }

        [JsonProperty("Retainage_Being_Held", NullValueHandling = NullValueHandling.Ignore)]
        public string Retainage_Being_Held { get; set; }

        /// <summary>
        /// Allows up to 4 characters under validation. Nothing here checks the value against a list
        /// of codes.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        [JsonProperty("Telephone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Telephone { get; set; }

        /// <summary>
        /// Newtonsoft.Json writes a TimeSpan as text such as "13:45:10" for 13 hours, 45 minutes
        /// and 10 seconds, and reads that text back. A span of a day or more gains a day part, as
        /// in "1.02:00:00".
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

        [JsonProperty("Title_of_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(32)]
        public string Title_of_Account { get; set; }

        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Type { get; set; }

        [JsonProperty("Umb_Ins_Effective_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Umb_Ins_Effective_Dt { get; set; }

        [JsonProperty("Umb_Ins_Expir_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Umb_Ins_Expir_Dt { get; set; }

        [JsonProperty("Umb_Ins_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Umb_Ins_Policy_Num { get; set; }

        [JsonProperty("Umb_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Umb_Ins_Received_Dt { get; set; }

        [JsonProperty("Umbrella_Ins_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Umbrella_Ins_Company { get; set; }

        [JsonProperty("Umbrella_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Umbrella_Ins_Limit { get; set; }

        /// <summary>
        /// At most 10 characters when validated. Nothing in the model requires it to be present or
        /// unique across records.
        /// </summary>
        [JsonProperty("Vendor")]
        [MaxLength(10)]
        public string Vendor { get; set; }

        /// <summary>
        /// Has a 15999-character limit, far above any other field. The text is kept whole, with no
        /// splitting into separate links.
        /// </summary>
        [JsonProperty("Vendor_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Vendor_File_Links { get; set; }

        [JsonProperty("Vendor_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Vendor_Notes { get; set; }

        [JsonProperty("Vendor_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Vendor_Tax_Group { get; set; }

        [JsonProperty("Work_Comp_Effect_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Work_Comp_Effect_Dt { get; set; }

        [JsonProperty("Work_Comp_Expir_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Work_Comp_Expir_Dt { get; set; }

        /// <summary>
        /// The key and the property both use the spelling Cmpany. Keys are matched by this
        /// attribute text, so JSON spelled any other way does not reach this property.
        /// </summary>
        [JsonProperty("Work_Comp_Ins_Cmpany", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Work_Comp_Ins_Cmpany { get; set; }

        [JsonProperty("Work_Comp_Ins_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Work_Comp_Ins_Limit { get; set; }

        [JsonProperty("Work_Comp_Ins_Received_Dt", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Work_Comp_Ins_Received_Dt { get; set; }

        [JsonProperty("Work_Comp_Policy_Num", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Work_Comp_Policy_Num { get; set; }

        /// <summary>
        /// Year-to-date totals are text like the other amounts. Their sum is not checked against
        /// the last-year or next-year fields.
        /// </summary>
        [JsonProperty("YTD_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string YTD_Amount { get; set; }

        [JsonProperty("YTD_Discount_Lost", NullValueHandling = NullValueHandling.Ignore)]
        public string YTD_Discount_Lost { get; set; }

        [JsonProperty("YTD_Discount_Offered", NullValueHandling = NullValueHandling.Ignore)]
        public string YTD_Discount_Offered { get; set; }

        [JsonProperty("YTD_Discount_Taken", NullValueHandling = NullValueHandling.Ignore)]
        public string YTD_Discount_Taken { get; set; }

        [JsonProperty("YTD_Misc_Deduction", NullValueHandling = NullValueHandling.Ignore)]
        public string YTD_Misc_Deduction { get; set; }

        [JsonProperty("YTD_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string YTD_Paid { get; set; }

        /// <summary>
        /// Carries no MaxLength, so validation puts no length bound on it, unlike State and ZIP.
        /// </summary>
        [JsonProperty("Country_Code", NullValueHandling = NullValueHandling.Ignore)]
        public string Country_Code { get; set; }

        /// <summary>
        /// As a string, it keeps a leading zero such as in 01234 and allows up to 10 characters,
        /// which leaves room for a hyphenated form.
        /// </summary>
        [JsonProperty("ZIP", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ZIP { get; set; }

        /// <summary>
        /// The only property whose C# name differs from its JSON key. Newtonsoft.Json fills this
        /// interface with a Dictionary&lt;string, object&gt;: nested objects become JObject, arrays
        /// become JArray and whole numbers become long. So {"x": 5} yields a boxed long, and
        /// casting it straight to int throws InvalidCastException, while Convert.ToInt32 does not.
        /// </summary>
        [JsonProperty("__custom_fields", NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string, object> CustomFields { get; set; }
        #endregion
    }
}
