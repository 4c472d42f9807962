/*
 * Carries one commitment record as a flat set of properties that Newtonsoft.Json reads and writes
 * under fixed key names, with DataAnnotations length limits for any validator that checks them.
 * There is no logic here; the only behaviour comes from the attributes. String, date and amount
 * properties drop out of the JSON when null. Every bool? property and Commitment are written even
 * when null. Money, limits and percentages are kept as text, so any arithmetic needs parsing
 * elsewhere.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    /// <summary>
    /// With no constructor, a new instance has every property null except Time_Stamp, which is
    /// zero. Serialized under default settings, it yields only the keys that lack
    /// NullValueHandling.Ignore. Each bool? key and Commitment appear as null, and Time_Stamp
    /// appears as "00:00:00". Every other key is left out.
    /// </summary>
    public class CommitmentDto
    {
        /// <summary>
        /// Each key string is fixed by JsonProperty, so renaming a C# property leaves the JSON
        /// unchanged. Editing the string breaks matching with the other side. Nothing checks that
        /// Actual_Start_Date falls before Actual_Completion_Date.
        /// </summary>
        [JsonProperty("Actual_Completion_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Completion_Date { get; set; }

        [JsonProperty("Actual_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Start_Date { get; set; }

        /// <summary>
        /// Amounts travel as JSON strings and are never parsed here, so a value such as "1250.50"
        /// passes through with no rounding. Sorting or comparing them as text is ordinal, so "900"
        /// sorts above "1000" unless the caller parses them first.
        /// </summary>
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }

        /// <summary>
        /// Under Ignore, a JSON null for this key is skipped on reading rather than assigned. A
        /// fresh instance keeps null. An object filled through PopulateObject keeps whatever value
        /// it already held.
        /// </summary>
        [JsonProperty("Amount_Being_Retained", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount_Being_Retained { get; set; }

        [JsonProperty("Amount_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount_Invoiced { get; set; }

        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount_Paid { get; set; }

        /// <summary>
        /// The approved change-order figures form a group of three text values. A missing key
        /// leaves null, which the code keeps distinct from "0", so totals must decide how to treat
        /// null.
        /// </summary>
        [JsonProperty("Approved_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Approved_Commitment_CO_Amount { get; set; }

        [JsonProperty("Approved_Commitment_CO_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string Approved_Commitment_CO_Cancelled { get; set; }

        [JsonProperty("Approved_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Approved_Commitment_CO_Tax_Amount { get; set; }

        /// <summary>
        /// Automobile starts a ten-field coverage block: Company, Effective and expiry dates,
        /// Limit, Override, Policy, Received, Received_By, Received_Date and Required. MaxLength is
        /// enforced only by a validator such as Validator.TryValidateObject with
        /// validateAllProperties true. A 31-character company still deserializes without error.
        /// </summary>
        [JsonProperty("Automobile_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Automobile_Company { get; set; }

        [JsonProperty("Automobile_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Automobile_Effective_Date { get; set; }

        [JsonProperty("Automobile_Exp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Automobile_Exp_Date { get; set; }

        [JsonProperty("Automobile_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Automobile_Limit { get; set; }

        /// <summary>
        /// This key has no NullValueHandling, so under default settings a null is written as an
        /// explicit JSON null rather than omitted. Each flag thus has three states, and null stays
        /// apart from false through a round trip.
        /// </summary>
        [JsonProperty("Automobile_Override")]
        public bool? Automobile_Override { get; set; }

        [JsonProperty("Automobile_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Automobile_Policy { get; set; }

        /// <summary>
        /// Received, Received_By and Received_Date are independent, so a true flag with a null date
        /// or name is accepted as-is.
        /// </summary>
        [JsonProperty("Automobile_Received")]
        public bool? Automobile_Received { get; set; }

        /// <summary>
        /// MaxLengthAttribute treats null as valid and counts a string's Length in UTF-16 code
        /// units. A 20-character name passes, and 21 fails validation.
        /// </summary>
        [JsonProperty("Automobile_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Automobile_Received_By { get; set; }

        [JsonProperty("Automobile_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Automobile_Received_Date { get; set; }

        [JsonProperty("Automobile_Required")]
        public bool? Automobile_Required { get; set; }

        [JsonProperty("Cert_Report_Last_Gen_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Cert_Report_Last_Gen_Date { get; set; }

        /// <summary>
        /// Because the flag is nullable, a C# test like Closed == true is false for null. Code must
        /// choose whether an absent value means open.
        /// </summary>
        [JsonProperty("Closed")]
        public bool? Closed { get; set; }

        [JsonProperty("Cntrct_to_be_Issued_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Cntrct_to_be_Issued_Date { get; set; }

        /// <summary>
        /// This is the only string property without NullValueHandling.Ignore. A null Commitment is
        /// written as "Commitment": null rather than dropped. Its 12-character limit applies only
        /// when validated.
        /// </summary>
        [JsonProperty("Commitment")]
        [MaxLength(12)]
        public string Commitment { get; set; }

        /// <summary>
        /// The limit of 15999 allows long text here, yet the attribute still only matters to a
        /// validator. Deserialization accepts longer strings unchanged.
        /// </summary>
        [JsonProperty("Commitment_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Commitment_File_Links { get; set; }

        [JsonProperty("Commitment_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Commitment_Notes { get; set; }

        /// <summary>
        /// Commitment_Type is free text with a 20-character limit. No enum or allowed-value list
        /// restricts it here.
        /// </summary>
        [JsonProperty("Commitment_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Commitment_Type { get; set; }

        [JsonProperty("Committed_to_JC")]
        public bool? Committed_to_JC { get; set; }

        [JsonProperty("Company_Verbal_Approval", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Company_Verbal_Approval { get; set; }

        [JsonProperty("Contract_Amount_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string Contract_Amount_Cancelled { get; set; }

        /// <summary>
        /// Contract_Issued and Contract_Issued_By are not tied together. A name can be present
        /// while the flag is null or false.
        /// </summary>
        [JsonProperty("Contract_Issued")]
        public bool? Contract_Issued { get; set; }

        [JsonProperty("Contract_Issued_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Contract_Issued_By { get; set; }

        [JsonProperty("Contract_Signed_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Contract_Signed_By { get; set; }

        [JsonProperty("Contract_Signed_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Contract_Signed_Date { get; set; }

        /// <summary>
        /// Custom_1 repeats the Automobile block's fields. Its dates are keyed Effective_Date and
        /// Expiration_Date, not Exp_Date, and these keys must match the other side exactly.
        /// </summary>
        [JsonProperty("Custom_1_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Custom_1_Company { get; set; }

        [JsonProperty("Custom_1_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_1_Effective_Date { get; set; }

        [JsonProperty("Custom_1_Expiration_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_1_Expiration_Date { get; set; }

        [JsonProperty("Custom_1_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom_1_Limit { get; set; }

        [JsonProperty("Custom_1_Override")]
        public bool? Custom_1_Override { get; set; }

        [JsonProperty("Custom_1_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Custom_1_Policy { get; set; }

        [JsonProperty("Custom_1_Received")]
        public bool? Custom_1_Received { get; set; }

        [JsonProperty("Custom_1_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Custom_1_Received_By { get; set; }

        [JsonProperty("Custom_1_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_1_Received_Date { get; set; }

        [JsonProperty("Custom_1_Required")]
        public bool? Custom_1_Required { get; set; }

        /// <summary>
        /// Custom_2 has the same ten keys and length limits as Custom_1. Changing one block's
        /// attributes does not change the other.
        /// </summary>
        [JsonProperty("Custom_2_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Custom_2_Company { get; set; }

        [JsonProperty("Custom_2_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_2_Effective_Date { get; set; }

        [JsonProperty("Custom_2_Expiration_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_2_Expiration_Date { get; set; }

        [JsonProperty("Custom_2_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Custom_2_Limit { get; set; }

        [JsonProperty("Custom_2_Override")]
        public bool? Custom_2_Override { get; set; }

        [JsonProperty("Custom_2_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Custom_2_Policy { get; set; }

        [JsonProperty("Custom_2_Received")]
        public bool? Custom_2_Received { get; set; }

        [JsonProperty("Custom_2_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Custom_2_Received_By { get; set; }

        [JsonProperty("Custom_2_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Custom_2_Received_Date { get; set; }

        [JsonProperty("Custom_2_Required")]
        public bool? Custom_2_Required { get; set; }

        /// <summary>
        /// Dates deserialize through Newtonsoft's date handling. The resulting DateTime Kind
        /// depends on any offset in the incoming string and on the serializer's
        /// DateTimeZoneHandling setting. Nothing here normalizes them.
        /// </summary>
        [JsonProperty("Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date { get; set; }

        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        [JsonProperty("Delivery_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Delivery_Date { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// Doc_ID carries no MaxLength, so no validator limits its length.
        /// </summary>
        [JsonProperty("Doc_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string Doc_ID { get; set; }

        [JsonProperty("Extra", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Extra { get; set; }

        [JsonProperty("Free_on_Board", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Free_on_Board { get; set; }

        /// <summary>
        /// General liability splits its naming. The dates and flags use the Gen_Liability prefix
        /// with short Eff, Exp and Rec forms, while Company, Limit and Policy use
        /// General_Liability. Each key must be written exactly as given.
        /// </summary>
        [JsonProperty("Gen_Liability_Eff_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Gen_Liability_Eff_Date { get; set; }

        [JsonProperty("Gen_Liability_Exp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Gen_Liability_Exp_Date { get; set; }

        [JsonProperty("Gen_Liability_Override")]
        public bool? Gen_Liability_Override { get; set; }

        [JsonProperty("Gen_Liability_Rec_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Gen_Liability_Rec_Date { get; set; }

        [JsonProperty("Gen_Liability_Received")]
        public bool? Gen_Liability_Received { get; set; }

        [JsonProperty("Gen_Liability_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Gen_Liability_Received_By { get; set; }

        [JsonProperty("Gen_Liability_Required")]
        public bool? Gen_Liability_Required { get; set; }

        [JsonProperty("General_Liability_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string General_Liability_Company { get; set; }

        [JsonProperty("General_Liability_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string General_Liability_Limit { get; set; }

        [JsonProperty("General_Liability_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string General_Liability_Policy { get; set; }

        /// <summary>
        /// The certificate's due date and received flag are separate values. Nothing compares the
        /// due date with any received date.
        /// </summary>
        [JsonProperty("Ins_Certificate_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Ins_Certificate_Due_Date { get; set; }

        [JsonProperty("Ins_Certificate_Received")]
        public bool? Ins_Certificate_Received { get; set; }

        /// <summary>
        /// Job and Vendor share a 10-character limit, checked only under validation.
        /// </summary>
        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }

        [JsonProperty("Last_Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Last_Bank_Account { get; set; }

        /// <summary>
        /// Last_Check is text with no length limit, unlike Last_Bank_Account and Last_Invoice
        /// beside it.
        /// </summary>
        [JsonProperty("Last_Check", NullValueHandling = NullValueHandling.Ignore)]
        public string Last_Check { get; set; }

        [JsonProperty("Last_Check_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Check_Date { get; set; }

        [JsonProperty("Last_Invoice", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Last_Invoice { get; set; }

        /// <summary>
        /// The shortened spelling is the key that is sent and matched. Correcting the JSON string
        /// would stop this value binding, while renaming only the C# property would not.
        /// </summary>
        [JsonProperty("Master_Compliance_Approvl")]
        public bool? Master_Compliance_Approvl { get; set; }

        [JsonProperty("Misc_Alpha_5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Misc_Alpha_5 { get; set; }

        /// <summary>
        /// The four checklist items each pair a nullable flag with a date. No code links a true
        /// flag to a non-null date.
        /// </summary>
        [JsonProperty("Misc_Checklst_1")]
        public bool? Misc_Checklst_1 { get; set; }

        [JsonProperty("Misc_Checklst_1_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Misc_Checklst_1_Date { get; set; }

        [JsonProperty("Misc_Checklst_2")]
        public bool? Misc_Checklst_2 { get; set; }

        [JsonProperty("Misc_Checklst_2_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Misc_Checklst_2_Date { get; set; }

        [JsonProperty("Misc_Checklst_3")]
        public bool? Misc_Checklst_3 { get; set; }

        [JsonProperty("Misc_Checklst_3_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Misc_Checklst_3_Date { get; set; }

        [JsonProperty("Misc_Checklst_4")]
        public bool? Misc_Checklst_4 { get; set; }

        [JsonProperty("Misc_Checklst_4_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Misc_Checklst_4_Date { get; set; }

        [JsonProperty("Misc_Date_2", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Misc_Date_2 { get; set; }

        [JsonProperty("Misc_Date_3", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Misc_Date_3 { get; set; }

        /// <summary>
        /// On_Hold is written as JSON null when unset, like the other flags, so a receiver sees the
        /// key rather than a missing field.
        /// </summary>
        [JsonProperty("On_Hold")]
        public bool? On_Hold { get; set; }

        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }

        [JsonProperty("Ordered_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Ordered_By { get; set; }

        /// <summary>
        /// The payment bond group holds an amount as text, a contact, a due date, a phone limited
        /// to 15 characters, flags for Received and Required, and a surety.
        /// </summary>
        [JsonProperty("Payment_Bond_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Payment_Bond_Amount { get; set; }

        [JsonProperty("Payment_Bond_Contact", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Payment_Bond_Contact { get; set; }

        [JsonProperty("Payment_Bond_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Payment_Bond_Due_Date { get; set; }

        [JsonProperty("Payment_Bond_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Payment_Bond_Phone { get; set; }

        [JsonProperty("Payment_Bond_Received")]
        public bool? Payment_Bond_Received { get; set; }

        [JsonProperty("Payment_Bond_Required")]
        public bool? Payment_Bond_Required { get; set; }

        [JsonProperty("Payment_Bond_Surety", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Payment_Bond_Surety { get; set; }

        /// <summary>
        /// Pending change-order figures mirror the approved group's three text values, with the
        /// same null-versus-"0" distinction.
        /// </summary>
        [JsonProperty("Pending_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Pending_Commitment_CO_Amount { get; set; }

        [JsonProperty("Pending_Commitment_CO_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string Pending_Commitment_CO_Cancelled { get; set; }

        [JsonProperty("Pending_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Pending_Commitment_CO_Tax_Amount { get; set; }

        /// <summary>
        /// The performance bond mirrors the payment bond, but its flags are keyed
        /// Performance_Bond_Rec and Performance_Bond_Req, not Received and Required.
        /// </summary>
        [JsonProperty("Performance_Bond_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Performance_Bond_Amount { get; set; }

        [JsonProperty("Performance_Bond_Contact", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Performance_Bond_Contact { get; set; }

        [JsonProperty("Performance_Bond_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Performance_Bond_Due_Date { get; set; }

        [JsonProperty("Performance_Bond_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Performance_Bond_Phone { get; set; }

        [JsonProperty("Performance_Bond_Rec")]
        public bool? Performance_Bond_Rec { get; set; }

        [JsonProperty("Performance_Bond_Req")]
        public bool? Performance_Bond_Req { get; set; }

        [JsonProperty("Performance_Bond_Surety", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Performance_Bond_Surety { get; set; }

        [JsonProperty("Printed")]
        public bool? Printed { get; set; }

        [JsonProperty("Release_to_Accounting")]
        public bool? Release_to_Accounting { get; set; }

        /// <summary>
        /// The percentage is kept as text, and nothing parses it or checks it against a range.
        /// </summary>
        [JsonProperty("Retainage_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string Retainage_Percent { get; set; }

        [JsonProperty("Scheduled_Completion_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Scheduled_Completion_Date { get; set; }

        [JsonProperty("Scheduled_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Scheduled_Start_Date { get; set; }

        /// <summary>
        /// Scope_of_Work allows up to 1000 characters when validated.
        /// </summary>
        [JsonProperty("Scope_of_Work", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1000)]
        public string Scope_of_Work { get; set; }

        /// <summary>
        /// The ship-to address limits lines to 30, city to 15, state to 4 and ZIP to 10 characters.
        /// </summary>
        [JsonProperty("Ship_To_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Ship_To_Address_1 { get; set; }

        [JsonProperty("Ship_To_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Ship_To_Address_2 { get; set; }

        [JsonProperty("Ship_To_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Ship_To_City { get; set; }

        [JsonProperty("Ship_To_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string Ship_To_State { get; set; }

        [JsonProperty("Ship_To_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Ship_To_ZIP_Code { get; set; }

        [JsonProperty("Ship_Via", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Ship_Via { get; set; }

        /// <summary>
        /// Signed_Contract_Due_Date and Signed_Contract_Received stand alone. Contract_Signed_Date
        /// above is a separate value.
        /// </summary>
        [JsonProperty("Signed_Contract_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Signed_Contract_Due_Date { get; set; }

        [JsonProperty("Signed_Contract_Received")]
        public bool? Signed_Contract_Received { get; set; }

        [JsonProperty("Startup_Notification_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Startup_Notification_Date { get; set; }

        /// <summary>
        /// Tax is text like the other amounts, and no total combines it with Amount here.
        /// </summary>
        [JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }

        [JsonProperty("Terms", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Terms { get; set; }

        /// <summary>
        /// TimeSpan cannot be null, so Ignore never drops it on output and Time_Stamp is always
        /// written. A missing key or JSON null on input leaves TimeSpan.Zero, which reads the same
        /// as a real midnight stamp.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan Time_Stamp { get; set; }

        /// <summary>
        /// The To address uses the same length limits as the ship-to address: 30, 30, 15, 4 and 10
        /// characters.
        /// </summary>
        [JsonProperty("To_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string To_Address_1 { get; set; }

        [JsonProperty("To_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string To_Address_2 { get; set; }

        [JsonProperty("To_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string To_City { get; set; }

        [JsonProperty("To_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string To_State { get; set; }

        [JsonProperty("To_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string To_ZIP_Code { get; set; }

        /// <summary>
        /// Umbrella repeats the Custom block's naming with Effective_Date and Expiration_Date, plus
        /// its own Override, Received and Required flags.
        /// </summary>
        [JsonProperty("Umbrella_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Umbrella_Company { get; set; }

        [JsonProperty("Umbrella_Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Umbrella_Effective_Date { get; set; }

        [JsonProperty("Umbrella_Expiration_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Umbrella_Expiration_Date { get; set; }

        [JsonProperty("Umbrella_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Umbrella_Limit { get; set; }

        [JsonProperty("Umbrella_Override")]
        public bool? Umbrella_Override { get; set; }

        [JsonProperty("Umbrella_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Umbrella_Policy { get; set; }

        [JsonProperty("Umbrella_Received")]
        public bool? Umbrella_Received { get; set; }

        [JsonProperty("Umbrella_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Umbrella_Received_By { get; set; }

        [JsonProperty("Umbrella_Received_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Umbrella_Received_Date { get; set; }

        [JsonProperty("Umbrella_Required")]
        public bool? Umbrella_Required { get; set; }

        /// <summary>
        /// This flag has no NullValueHandling either, so a null appears in the output under default
        /// settings.
        /// </summary>
        [JsonProperty("Unit_Price_Commitment")]
        public bool? Unit_Price_Commitment { get; set; }

        /// <summary>
        /// The vendor approval fields hold a due date, signer, signed date, verbal approval text
        /// and a received flag. None of them depend on another.
        /// </summary>
        [JsonProperty("Vend_Verb_Apprvl_Due_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Vend_Verb_Apprvl_Due_Date { get; set; }

        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Vendor { get; set; }

        [JsonProperty("Vendor_Apprvl_Signed_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Vendor_Apprvl_Signed_By { get; set; }

        [JsonProperty("Vendor_Apprvl_Signed_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Vendor_Apprvl_Signed_Date { get; set; }

        [JsonProperty("Vendor_Verbal_Approval", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Vendor_Verbal_Approval { get; set; }

        [JsonProperty("Vendor_Verbal_Apprvl_Rec")]
        public bool? Vendor_Verbal_Apprvl_Rec { get; set; }

        /// <summary>
        /// Workers' compensation repeats General liability's short key forms: Eff_Date, Exp_Date
        /// and Rec_Date.
        /// </summary>
        [JsonProperty("Workers_Comp_Company", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Workers_Comp_Company { get; set; }

        [JsonProperty("Workers_Comp_Eff_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Workers_Comp_Eff_Date { get; set; }

        [JsonProperty("Workers_Comp_Exp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Workers_Comp_Exp_Date { get; set; }

        [JsonProperty("Workers_Comp_Limit", NullValueHandling = NullValueHandling.Ignore)]
        public string Workers_Comp_Limit { get; set; }

        [JsonProperty("Workers_Comp_Override")]
        public bool? Workers_Comp_Override { get; set; }

        [JsonProperty("Workers_Comp_Policy", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Workers_Comp_Policy { get; set; }

        [JsonProperty("Workers_Comp_Rec_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Workers_Comp_Rec_Date { get; set; }

        [JsonProperty("Workers_Comp_Received")]
        public bool? Workers_Comp_Received { get; set; }

        [JsonProperty("Workers_Comp_Received_By", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Workers_Comp_Received_By { get; set; }

        /// <summary>
        /// Workers_Comp_Required closes the list and, like every bool? here, is written as null
        /// when unset.
        /// </summary>
        [JsonProperty("Workers_Comp_Required")]
        public bool? Workers_Comp_Required { get; set; }
    }
}
