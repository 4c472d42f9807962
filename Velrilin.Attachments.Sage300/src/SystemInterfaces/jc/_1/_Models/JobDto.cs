/*
 * Holds one job record as a flat set of public properties that Newtonsoft.Json reads from and
 * writes to JSON, with no methods or logic of its own. Each property maps to a JSON key through
 * its JsonProperty attribute; the one exception is Job, which uses its C# name. String, date,
 * number and time properties are nullable and marked to be left out of output when null. Decimal
 * amounts go through DecimalConverter, and strings carry a MaxLength attribute. The bool flags and
 * Last_Day_of_Month are plain value types, so they are always written and always hold a value.
 */
using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    /// <summary>
    /// Callers fill the properties and hand the object to Newtonsoft.Json, or let the serializer
    /// build it from JSON through the public parameterless constructor. Nothing here checks, totals
    /// or links one field to another. Every figure, date and flag is stored exactly as it was set
    /// or read, so a revised amount or a subtotal that disagrees with its parts passes through
    /// unchanged. Each JsonProperty name matches its C# property name, so the JSON keys do not
    /// change if a property moves. Renaming a property without keeping the attribute string would
    /// change the JSON key.
    /// </summary>
    public class JobDto
    {
        /// <summary>
        /// With NullValueHandling.Ignore, an unset date is left out of serialized output, not
        /// written as null. When reading, a JSON null for this key is skipped and the property
        /// keeps its current value, which is null on a new instance. Newtonsoft writes DateTime in
        /// ISO 8601 form unless the serializer settings say otherwise, and this property has no
        /// converter of its own.
        /// </summary>
        [JsonProperty("Actual_Complete_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Complete_Date { get; set; }

        /// <summary>
        /// This and Actual_Complete_Date are independent nullable values, and nothing requires the
        /// start to come before the completion. A record with a completion date and no start date
        /// serializes with only the completion key present.
        /// </summary>
        [JsonProperty("Actual_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Start_Date { get; set; }

        /// <summary>
        /// The MaxLength value is metadata read by whatever code inspects these attributes. Nothing
        /// in this class truncates or rejects longer text, so a 31-character address still
        /// serializes in full.
        /// </summary>
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_1 { get; set; }

        /// <summary>
        /// The second address line has the same 30-character limit and the same omit-when-null
        /// handling as Address_1. The two lines are not combined or checked against each other.
        /// </summary>
        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_2 { get; set; }

        /// <summary>
        /// The decimal fields use DecimalConverter in place of Newtonsoft's default decimal
        /// handling, so any change in how a number is read or written belongs in that converter,
        /// not here. A null amount is left out of the output entirely, so "no value" stays
        /// different from an explicit 0.
        /// </summary>
        [JsonProperty("Approved_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Approved_Commitment_Changes { get; set; }

        [JsonProperty("AR_Customer", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string AR_Customer { get; set; }

        /// <summary>
        /// This is a free-text code limited to 10 characters, and it is omitted from output when
        /// null.
        /// </summary>
        [JsonProperty("Authorization", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Authorization { get; set; }

        /// <summary>
        /// This is stored as a string, so an account code with leading zeros or letters is kept
        /// exactly as given.
        /// </summary>
        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Bank_Account { get; set; }

        /// <summary>
        /// The bill-to block has its own address, city, state and ZIP fields, separate from both
        /// the job address and the Customer_ address fields. No field here falls back to another
        /// when it is empty.
        /// </summary>
        [JsonProperty("Bill_to_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Bill_to_Address_1 { get; set; }

        [JsonProperty("Bill_to_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Bill_to_Address_2 { get; set; }

        /// <summary>
        /// The key is spelled with a lowercase "city", and Newtonsoft writes it exactly that way.
        /// Its default reader also matches property names without regard to case, so incoming keys
        /// in other casing still land here.
        /// </summary>
        [JsonProperty("Bill_to_city", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Bill_to_city { get; set; }

        [JsonProperty("Bill_to_state", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string Bill_to_state { get; set; }

        /// <summary>
        /// ZIP codes are kept as strings, so a value such as "02134" keeps its leading zero and a
        /// ZIP+4 form with a hyphen fits within 10 characters.
        /// </summary>
        [JsonProperty("Bill_to_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Bill_to_ZIP_Code { get; set; }

        /// <summary>
        /// This and Billing_Method are free text up to 20 characters, not enums. Any wording passes
        /// through, and callers comparing them must match the exact text they receive.
        /// </summary>
        [JsonProperty("Billing_Level", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Billing_Level { get; set; }

        [JsonProperty("Billing_Method", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Billing_Method { get; set; }

        /// <summary>
        /// The percentage passes through DecimalConverter like the amounts. No range is enforced,
        /// so values above 100 or below 0 are kept as given.
        /// </summary>
        [JsonProperty("Burden_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Burden_Percent { get; set; }

        /// <summary>
        /// The week-ending day is held as text up to 20 characters, not as a DayOfWeek. No parsing
        /// happens here.
        /// </summary>
        [JsonProperty("Cert_Rpt_Week_Ending_Day", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Cert_Rpt_Week_Ending_Day { get; set; }

        /// <summary>
        /// The limit of 21 differs from the nearby fields. Like the others, it is declared metadata
        /// only.
        /// </summary>
        [JsonProperty("Certified_Project", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(21)]
        public string Certified_Project { get; set; }

        /// <summary>
        /// The checklist flags are non-nullable bools with no NullValueHandling. They are always
        /// written, as false when never set. A key missing from the input leaves the flag false. A
        /// JSON null for it makes Newtonsoft throw while converting null to Boolean. The
        /// declaration order is 1, 10, 11, 12, 2 … 9, and Newtonsoft writes properties in
        /// declaration order, so the output follows that text-sorted sequence, not numeric order.
        /// </summary>
        [JsonProperty("Checklist_1")]
        public bool Checklist_1 { get; set; }

        /// <summary>
        /// Checklist_10 follows Checklist_1 only because of the sorting by text. Its JSON handling
        /// is the same as the other checklist flags.
        /// </summary>
        [JsonProperty("Checklist_10")]
        public bool Checklist_10 { get; set; }

        /// <summary>
        /// Checklist_11 always appears in output, and a JSON null for it fails to deserialize.
        /// </summary>
        [JsonProperty("Checklist_11")]
        public bool Checklist_11 { get; set; }

        /// <summary>
        /// Checklist_12 is the last of the two-digit flags before the sequence returns to
        /// Checklist_2.
        /// </summary>
        [JsonProperty("Checklist_12")]
        public bool Checklist_12 { get; set; }

        /// <summary>
        /// Checklist_2 comes after Checklist_12 in both source and output order.
        /// </summary>
        [JsonProperty("Checklist_2")]
        public bool Checklist_2 { get; set; }

        /// <summary>
        /// Checklist_3 is a plain bool that defaults to false when the key is absent.
        /// </summary>
        [JsonProperty("Checklist_3")]
        public bool Checklist_3 { get; set; }

        /// <summary>
        /// Checklist_4 is always serialized, even when false.
        /// </summary>
        [JsonProperty("Checklist_4")]
        public bool Checklist_4 { get; set; }

        /// <summary>
        /// Checklist_5 is independent of the other flags, and no combination is checked.
        /// </summary>
        [JsonProperty("Checklist_5")]
        public bool Checklist_5 { get; set; }

        /// <summary>
        /// Checklist_6 follows the same always-written, null-intolerant rule.
        /// </summary>
        [JsonProperty("Checklist_6")]
        public bool Checklist_6 { get; set; }

        /// <summary>
        /// Checklist_7 defaults to false on a new instance.
        /// </summary>
        [JsonProperty("Checklist_7")]
        public bool Checklist_7 { get; set; }

        /// <summary>
        /// Checklist_8 has the same handling as the other checklist flags.
        /// </summary>
        [JsonProperty("Checklist_8")]
        public bool Checklist_8 { get; set; }

        /// <summary>
        /// Checklist_9 is the last checklist flag in declaration order, so it is written after
        /// Checklist_8.
        /// </summary>
        [JsonProperty("Checklist_9")]
        public bool Checklist_9 { get; set; }

        /// <summary>
        /// The job city allows 15 characters, the same as Bill_to_city and Customer_City.
        /// </summary>
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string City { get; set; }

        /// <summary>
        /// This change-order amount is stored as supplied. No approved or pending contract change
        /// fields feed into it.
        /// </summary>
        [JsonProperty("CO_Request_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CO_Request_Contract_Changes { get; set; }

        /// <summary>
        /// Commitment_Invoiced sits beside six breakdown fields with a double underscore, and it is
        /// not computed from them. For example, setting only Commitment_Invoiced__Labor = 100 and
        /// Commitment_Invoiced__Material = 200 leaves Commitment_Invoiced null, and the output
        /// carries just the two parts.
        /// </summary>
        [JsonProperty("Commitment_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced { get; set; }

        /// <summary>
        /// The double underscore is part of the JSON key and must be kept exactly when matching
        /// input or output.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Equipment { get; set; }

        /// <summary>
        /// This labor share is stored on its own and is not added into Commitment_Invoiced.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Labor", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Labor { get; set; }

        /// <summary>
        /// This material share has the same handling as the other breakdown fields and is omitted
        /// when null.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Material { get; set; }

        /// <summary>
        /// Other is a separate bucket. Nothing places amounts into it when the other buckets leave
        /// a gap.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Other", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Other { get; set; }

        /// <summary>
        /// This overhead share goes through DecimalConverter like the other amounts.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Overhead", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Overhead { get; set; }

        /// <summary>
        /// Sub ends the breakdown fields. Together the six breakdown keys sit after the plain total
        /// in output order.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Sub", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Sub { get; set; }

        /// <summary>
        /// The contract date is a nullable date and has no relation to the estimated or actual
        /// dates.
        /// </summary>
        [JsonProperty("Contract_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Contract_Date { get; set; }

        /// <summary>
        /// This is free text up to 15 characters, and no set of allowed values is enforced here.
        /// </summary>
        [JsonProperty("Contract_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Contract_Type { get; set; }

        /// <summary>
        /// The account code, group and prefix allow 25, 20 and 22 characters respectively. The
        /// prefix is not checked to be a prefix of Cost_Account.
        /// </summary>
        [JsonProperty("Cost_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Cost_Account { get; set; }

        [JsonProperty("Cost_Account_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Cost_Account_Group { get; set; }

        [JsonProperty("Cost_Account_Prefix", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(22)]
        public string Cost_Account_Prefix { get; set; }

        /// <summary>
        /// Cost_At_Comp and Cost_To_Comp are independent inputs. Neither is derived from JTD_Cost
        /// or Total_Estimate in this class.
        /// </summary>
        [JsonProperty("Cost_At_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_At_Comp { get; set; }

        /// <summary>
        /// The cost-of-sales account allows 25 characters, the same as Cost_Account, and is stored
        /// separately from it.
        /// </summary>
        [JsonProperty("Cost_of_Sales_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Cost_of_Sales_Account { get; set; }

        /// <summary>
        /// This value is held as given, so a negative value passes through unchanged.
        /// </summary>
        [JsonProperty("Cost_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_To_Comp { get; set; }

        [JsonProperty("Custom_Total_1_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_1_Total { get; set; }

        /// <summary>
        /// Custom total 2 is left out of output when null, so receivers cannot tell it from a field
        /// that was never sent.
        /// </summary>
        [JsonProperty("Custom_Total_2_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_2_Total { get; set; }

        /// <summary>
        /// Custom total 3 uses the same DecimalConverter handling.
        /// </summary>
        [JsonProperty("Custom_Total_3_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_3_Total { get; set; }

        /// <summary>
        /// Custom total 4 is independent of the others, and no sum across the six exists here.
        /// </summary>
        [JsonProperty("Custom_Total_4_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_4_Total { get; set; }

        /// <summary>
        /// Custom total 5 is stored unchanged from input.
        /// </summary>
        [JsonProperty("Custom_Total_5_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_5_Total { get; set; }

        [JsonProperty("Custom_Total_6_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_6_Total { get; set; }

        /// <summary>
        /// The Customer_ block repeats address and contact data for the customer. These fields are
        /// not copied from or checked against the job's own Address_ or Bill_to_ fields.
        /// </summary>
        [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Customer { get; set; }

        /// <summary>
        /// The customer address line allows 30 characters, matching the job address lines.
        /// </summary>
        [JsonProperty("Customer_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Customer_Address_1 { get; set; }

        [JsonProperty("Customer_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Customer_Address_2 { get; set; }

        /// <summary>
        /// The customer city allows 15 characters.
        /// </summary>
        [JsonProperty("Customer_City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Customer_City { get; set; }

        /// <summary>
        /// The two customer contact names each allow 30 characters and may both be null.
        /// </summary>
        [JsonProperty("Customer_Contact_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Customer_Contact_1 { get; set; }

        [JsonProperty("Customer_Contact_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Customer_Contact_2 { get; set; }

        /// <summary>
        /// Phone and fax numbers are strings up to 15 characters, so punctuation and leading zeros
        /// are kept and no format is imposed.
        /// </summary>
        [JsonProperty("Customer_FAX", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Customer_FAX { get; set; }

        /// <summary>
        /// The customer name is limited to 30 characters, the same as Description and
        /// Project_Manager.
        /// </summary>
        [JsonProperty("Customer_Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Customer_Name { get; set; }

        /// <summary>
        /// The two customer phone fields are independent, and either may be set alone.
        /// </summary>
        [JsonProperty("Customer_Phone_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Customer_Phone_1 { get; set; }

        [JsonProperty("Customer_Phone_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Customer_Phone_2 { get; set; }

        /// <summary>
        /// The customer state uses the 4-character limit shared with the other state fields except
        /// Work_State.
        /// </summary>
        [JsonProperty("Customer_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string Customer_State { get; set; }

        /// <summary>
        /// The customer ZIP is a 10-character string, like the other ZIP fields.
        /// </summary>
        [JsonProperty("Customer_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Customer_ZIP_Code { get; set; }

        /// <summary>
        /// This is a text setting up to 20 characters, with no enumeration behind it here.
        /// </summary>
        [JsonProperty("Daily_Entry_Control", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Daily_Entry_Control { get; set; }

        /// <summary>
        /// The last-report date is omitted when null and is not updated automatically.
        /// </summary>
        [JsonProperty("Date_of_Last_Report", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_of_Last_Report { get; set; }

        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// The revenue code allows 12 characters and is not checked against Revenue_Account.
        /// </summary>
        [JsonProperty("Default_Revenue_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Default_Revenue_Code { get; set; }

        /// <summary>
        /// The job description is limited to 30 characters as declared metadata. Longer text is not
        /// cut here.
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Equipment_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Equipment_Tax_Group { get; set; }

        /// <summary>
        /// Estimated completion and start dates are independent nullable values. Revised_Start_Date
        /// and Revised_Comp_Date are separate fields and do not replace these.
        /// </summary>
        [JsonProperty("Estimated_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Estimated_Comp_Date { get; set; }

        [JsonProperty("Estimated_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Estimated_Start_Date { get; set; }

        /// <summary>
        /// This is a non-nullable bool, so it is always written and defaults to false. A JSON null
        /// here causes a deserialization error.
        /// </summary>
        [JsonProperty("Exempt_from_Finance_Charge")]
        public bool Exempt_from_Finance_Charge { get; set; }

        /// <summary>
        /// Keys beginning "Extra_" (singular) form a separate family from those beginning "Extras_"
        /// (plural) further down. The two prefixes are distinct JSON keys and must not be merged.
        /// </summary>
        [JsonProperty("Extra_Approved_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Approved_Commitment_Changes { get; set; }

        /// <summary>
        /// The Extra_Commitment_Inv__ fields mirror the Commitment_Invoiced__ breakdown for the
        /// Extra_ family, again with double underscores and again not summed into a total.
        /// </summary>
        [JsonProperty("Extra_Commitment_Inv__Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Commitment_Inv__Equipment { get; set; }

        /// <summary>
        /// This labor share for the Extra_ family is stored on its own.
        /// </summary>
        [JsonProperty("Extra_Commitment_Inv__Labor", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Commitment_Inv__Labor { get; set; }

        /// <summary>
        /// The material share follows the same omit-when-null rule.
        /// </summary>
        [JsonProperty("Extra_Commitment_Inv__Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Commitment_Inv__Material { get; set; }

        /// <summary>
        /// This is the other bucket of the Extra_ commitment breakdown.
        /// </summary>
        [JsonProperty("Extra_Commitment_Inv__Other", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Commitment_Inv__Other { get; set; }

        /// <summary>
        /// This is the overhead share of the Extra_ commitment breakdown.
        /// </summary>
        [JsonProperty("Extra_Commitment_Inv__Overhead", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Commitment_Inv__Overhead { get; set; }

        [JsonProperty("Extra_Commitment_Inv__Sub", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Commitment_Inv__Sub { get; set; }

        /// <summary>
        /// This total is not computed from the six Extra_Commitment_Inv__ fields above it.
        /// </summary>
        [JsonProperty("Extra_Commitment_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Commitment_Invoiced { get; set; }

        /// <summary>
        /// The original, pending and revised commitment amounts for the Extra_ family are
        /// independent. No revised = original + changes rule is applied.
        /// </summary>
        [JsonProperty("Extra_Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Original_Commitment { get; set; }

        [JsonProperty("Extra_Pending_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Pending_Commitment_Changes { get; set; }

        /// <summary>
        /// The revised commitment is stored as supplied, so it may disagree with
        /// Extra_Original_Commitment plus Extra_Pending_Commitment_Changes.
        /// </summary>
        [JsonProperty("Extra_Revised_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Revised_Commitment { get; set; }

        /// <summary>
        /// The Extra_Total_ fields split commitments and estimates by category. Like the other
        /// totals here, they are plain stored values.
        /// </summary>
        [JsonProperty("Extra_Total_Equipment_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Equipment_Commitment { get; set; }

        [JsonProperty("Extra_Total_Equipment_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Equipment_Estimate { get; set; }

        /// <summary>
        /// This field holds units, not money, but it still passes through DecimalConverter like the
        /// monetary fields.
        /// </summary>
        [JsonProperty("Extra_Total_Equipment_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Equipment_Units_Est { get; set; }

        /// <summary>
        /// The labor commitment total for the Extra_ family is omitted when null.
        /// </summary>
        [JsonProperty("Extra_Total_Labor_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Labor_Commitment { get; set; }

        [JsonProperty("Extra_Total_Mat_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Mat_Commitment { get; set; }

        [JsonProperty("Extra_Total_Other_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Other_Commitment { get; set; }

        /// <summary>
        /// The estimate and commitment fields for the same category are separate keys, with no
        /// comparison between them.
        /// </summary>
        [JsonProperty("Extra_Total_Other_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Other_Estimate { get; set; }

        [JsonProperty("Extra_Total_Overhead_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Overhead_Commitment { get; set; }

        [JsonProperty("Extra_Total_Overhead_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Overhead_Est { get; set; }

        [JsonProperty("Extra_Total_Sub_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Sub_Commitment { get; set; }

        /// <summary>
        /// This is the last of the Extra_Total_ fields.
        /// </summary>
        [JsonProperty("Extra_Total_Sub_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extra_Total_Sub_Estimate { get; set; }

        /// <summary>
        /// "Extras" is a 20-character string placed among the decimal fields. It is not a container
        /// for the Extras_ amounts that follow, which are separate top-level keys.
        /// </summary>
        [JsonProperty("Extras", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Extras { get; set; }

        /// <summary>
        /// This billing balance is stored as given and is not derived from Extras_JTD_Work_Billed
        /// or payments.
        /// </summary>
        [JsonProperty("Extras_Billing_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Billing_Balance { get; set; }

        [JsonProperty("Extras_CO_Request_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_CO_Request_Contract_Changes { get; set; }

        /// <summary>
        /// Extras cost at and to completion mirror Cost_At_Comp and Cost_To_Comp, and no relation
        /// between them is computed.
        /// </summary>
        [JsonProperty("Extras_Cost_At_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Cost_At_Comp { get; set; }

        [JsonProperty("Extras_Cost_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Cost_To_Comp { get; set; }

        /// <summary>
        /// Six Extras custom totals mirror Custom_Total_1..6 and are not added into those base
        /// fields.
        /// </summary>
        [JsonProperty("Extras_Custom_Total_1_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Custom_Total_1_Total { get; set; }

        /// <summary>
        /// This is custom total 2 for Extras.
        /// </summary>
        [JsonProperty("Extras_Custom_Total_2_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Custom_Total_2_Total { get; set; }

        /// <summary>
        /// This is custom total 3 for Extras.
        /// </summary>
        [JsonProperty("Extras_Custom_Total_3_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Custom_Total_3_Total { get; set; }

        /// <summary>
        /// This is custom total 4 for Extras.
        /// </summary>
        [JsonProperty("Extras_Custom_Total_4_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Custom_Total_4_Total { get; set; }

        /// <summary>
        /// This is custom total 5 for Extras.
        /// </summary>
        [JsonProperty("Extras_Custom_Total_5_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Custom_Total_5_Total { get; set; }

        /// <summary>
        /// This is custom total 6 for Extras.
        /// </summary>
        [JsonProperty("Extras_Custom_Total_6_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Custom_Total_6_Total { get; set; }

        [JsonProperty("Extras_JTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Adjustment { get; set; }

        [JsonProperty("Extras_JTD_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Aprvd_Cntrc_Chgs { get; set; }

        [JsonProperty("Extras_JTD_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Aprvd_Est_Chgs { get; set; }

        /// <summary>
        /// Extras_JTD_Cost is not the sum of the equipment, labor, material, other, overhead and
        /// sub cost fields that follow.
        /// </summary>
        [JsonProperty("Extras_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Cost { get; set; }

        [JsonProperty("Extras_JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Dollars_Paid { get; set; }

        [JsonProperty("Extras_JTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Equipment_Cost { get; set; }

        /// <summary>
        /// "Dllrs" is part of the key, unlike the base JTD_Equipment_Dollars_Paid. Each spelling
        /// stays as it stands.
        /// </summary>
        [JsonProperty("Extras_JTD_Equipment_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Equipment_Dllrs_Paid { get; set; }

        /// <summary>
        /// This units field goes through the same decimal converter as the money fields.
        /// </summary>
        [JsonProperty("Extras_JTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Equipment_Units { get; set; }

        [JsonProperty("Extras_JTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Labor_Cost { get; set; }

        [JsonProperty("Extras_JTD_Labor_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Labor_Dllrs_Paid { get; set; }

        [JsonProperty("Extras_JTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Labor_Units { get; set; }

        /// <summary>
        /// The material dollars-paid key uses "Mat", while the cost key below uses "Material". Both
        /// are kept as declared.
        /// </summary>
        [JsonProperty("Extras_JTD_Mat_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Mat_Dllrs_Paid { get; set; }

        [JsonProperty("Extras_JTD_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Material_Cost { get; set; }

        [JsonProperty("Extras_JTD_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Other_Cost { get; set; }

        [JsonProperty("Extras_JTD_Other_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Other_Dllrs_Paid { get; set; }

        [JsonProperty("Extras_JTD_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Overhead_Cost { get; set; }

        /// <summary>
        /// This key is shortened to "Ovrhd".
        /// </summary>
        [JsonProperty("Extras_JTD_Ovrhd_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Ovrhd_Dllrs_Paid { get; set; }

        /// <summary>
        /// Payments, retainage held and work billed are separate figures. Nothing here computes a
        /// balance from them.
        /// </summary>
        [JsonProperty("Extras_JTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Payments { get; set; }

        [JsonProperty("Extras_JTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Retainage_Held { get; set; }

        [JsonProperty("Extras_JTD_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Sub_Cost { get; set; }

        [JsonProperty("Extras_JTD_Sub_Dllrs_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Sub_Dllrs_Paid { get; set; }

        /// <summary>
        /// This is the last Extras_JTD_ field in output order.
        /// </summary>
        [JsonProperty("Extras_JTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_JTD_Work_Billed { get; set; }

        /// <summary>
        /// This field holds labor hours to completion, stored as a decimal through DecimalConverter
        /// like the money fields.
        /// </summary>
        [JsonProperty("Extras_Lab_Hrs_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Lab_Hrs_To_Comp { get; set; }

        [JsonProperty("Extras_LM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Adjustment { get; set; }

        [JsonProperty("Extras_LM_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Aprvd_Cntrc_Chgs { get; set; }

        [JsonProperty("Extras_LM_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Aprvd_Est_Chgs { get; set; }

        /// <summary>
        /// The Extras_LM_ cost is not summed from its category fields.
        /// </summary>
        [JsonProperty("Extras_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Cost { get; set; }

        [JsonProperty("Extras_LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Dollars_Paid { get; set; }

        [JsonProperty("Extras_LM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Equipment_Cost { get; set; }

        /// <summary>
        /// This units value shares the decimal converter with the money fields.
        /// </summary>
        [JsonProperty("Extras_LM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Equipment_Units { get; set; }

        [JsonProperty("Extras_LM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Labor_Cost { get; set; }

        [JsonProperty("Extras_LM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Labor_Units { get; set; }

        [JsonProperty("Extras_LM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Material_Cost { get; set; }

        [JsonProperty("Extras_LM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Other_Cost { get; set; }

        [JsonProperty("Extras_LM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Overhead_Cost { get; set; }

        /// <summary>
        /// Payments and retainage for the LM group are separate stored figures.
        /// </summary>
        [JsonProperty("Extras_LM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Payments { get; set; }

        [JsonProperty("Extras_LM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Retainage_Held { get; set; }

        [JsonProperty("Extras_LM_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Sub_Cost { get; set; }

        /// <summary>
        /// This is the last field of the Extras_LM_ group.
        /// </summary>
        [JsonProperty("Extras_LM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LM_Work_Billed { get; set; }

        /// <summary>
        /// The Extras_LW_ group has only cost and dollars paid, unlike the fuller period groups.
        /// </summary>
        [JsonProperty("Extras_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LW_Cost { get; set; }

        [JsonProperty("Extras_LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_LW_Dollars_Paid { get; set; }

        /// <summary>
        /// Extras_Msc_Cat_Amt_1..4 continue as Extras_Msc_CC_Amt_5..6. The numbering runs across
        /// the change of infix, so there is no Cat_Amt_5 key.
        /// </summary>
        [JsonProperty("Extras_Msc_Cat_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Msc_Cat_Amt_1 { get; set; }

        [JsonProperty("Extras_Msc_Cat_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Msc_Cat_Amt_2 { get; set; }

        [JsonProperty("Extras_Msc_Cat_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Msc_Cat_Amt_3 { get; set; }

        [JsonProperty("Extras_Msc_Cat_Amt_4", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Msc_Cat_Amt_4 { get; set; }

        /// <summary>
        /// This key switches from "Cat" to "CC" while the numbering carries on from 4.
        /// </summary>
        [JsonProperty("Extras_Msc_CC_Amt_5", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Msc_CC_Amt_5 { get; set; }

        [JsonProperty("Extras_Msc_CC_Amt_6", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Msc_CC_Amt_6 { get; set; }

        [JsonProperty("Extras_VELTEVEX_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Adjustment { get; set; }

        [JsonProperty("Extras_VELTEVEX_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Aprvd_Cntrc_Chgs { get; set; }

        [JsonProperty("Extras_VELTEVEX_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Aprvd_Est_Chgs { get; set; }

        [JsonProperty("Extras_VELTEVEX_Cst", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Cst { get; set; }

        [JsonProperty("Extras_VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Dollars_Paid { get; set; }

        [JsonProperty("Extras_VELTEVEX_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Equipment_Cost { get; set; }

        /// <summary>
        /// This units value goes through DecimalConverter.
        /// </summary>
        [JsonProperty("Extras_VELTEVEX_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Equipment_Units { get; set; }

        [JsonProperty("Extras_VELTEVEX_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Labor_Cost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Labor_Units { get; set; }

        [JsonProperty("Extras_VELTEVEX_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Material_Cost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Other_Cost { get; set; }

        [JsonProperty("Extras_VELTEVEX_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Overhead_Cost { get; set; }

        /// <summary>
        /// Payments, retainage and work billed for this group are independent stored values.
        /// </summary>
        [JsonProperty("Extras_VELTEVEX_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Payments { get; set; }

        [JsonProperty("Extras_VELTEVEX_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Retainage_Held { get; set; }

        [JsonProperty("Extras_VELTEVEX_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Sub_Cost { get; set; }

        /// <summary>
        /// This is the last field of the Extras_VELTEVEX_ group.
        /// </summary>
        [JsonProperty("Extras_VELTEVEX_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_VELTEVEX_Work_Billed { get; set; }

        [JsonProperty("Extras_NM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Adjustment { get; set; }

        [JsonProperty("Extras_NM_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Aprvd_Cntrc_Chgs { get; set; }

        [JsonProperty("Extras_NM_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Aprvd_Est_Chgs { get; set; }

        /// <summary>
        /// The Extras_NM_ cost is not derived from its category breakdown.
        /// </summary>
        [JsonProperty("Extras_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Cost { get; set; }

        [JsonProperty("Extras_NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Dollars_Paid { get; set; }

        [JsonProperty("Extras_NM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Equipment_Cost { get; set; }

        /// <summary>
        /// This units field shares the decimal converter.
        /// </summary>
        [JsonProperty("Extras_NM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Equipment_Units { get; set; }

        [JsonProperty("Extras_NM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Labor_Cost { get; set; }

        [JsonProperty("Extras_NM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Labor_Units { get; set; }

        [JsonProperty("Extras_NM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Material_Cost { get; set; }

        [JsonProperty("Extras_NM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Other_Cost { get; set; }

        [JsonProperty("Extras_NM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Overhead_Cost { get; set; }

        [JsonProperty("Extras_NM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Payments { get; set; }

        [JsonProperty("Extras_NM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Retainage_Held { get; set; }

        [JsonProperty("Extras_NM_Sub_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Sub_Cost { get; set; }

        /// <summary>
        /// This is the last field of the Extras_NM_ group.
        /// </summary>
        [JsonProperty("Extras_NM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_NM_Work_Billed { get; set; }

        [JsonProperty("Extras_Orig_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Orig_Contract_Amount { get; set; }

        [JsonProperty("Extras_Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Original_Estimate { get; set; }

        /// <summary>
        /// "Pndng" is part of the key as spelled.
        /// </summary>
        [JsonProperty("Extras_Pndng_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Pndng_Estimate_Chgs { get; set; }

        /// <summary>
        /// Potential change orders for Extras are stored alongside the approved and verbal figures,
        /// and none of them is added into the others.
        /// </summary>
        [JsonProperty("Extras_Potential_CO_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Potential_CO_Contract_Changes { get; set; }

        /// <summary>
        /// The Extras_QTD_ group holds quarter-period figures without the category breakdown that
        /// the JTD and LM groups carry.
        /// </summary>
        [JsonProperty("Extras_QTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Adjustment { get; set; }

        [JsonProperty("Extras_QTD_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Aprvd_Cntrc_Chgs { get; set; }

        [JsonProperty("Extras_QTD_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Aprvd_Est_Chgs { get; set; }

        /// <summary>
        /// The Extras_QTD_ cost is a stored value.
        /// </summary>
        [JsonProperty("Extras_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Cost { get; set; }

        [JsonProperty("Extras_QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Dollars_Paid { get; set; }

        [JsonProperty("Extras_QTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Payments { get; set; }

        [JsonProperty("Extras_QTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Retainage_Held { get; set; }

        /// <summary>
        /// This is the last field of the Extras_QTD_ group.
        /// </summary>
        [JsonProperty("Extras_QTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_QTD_Work_Billed { get; set; }

        /// <summary>
        /// This is not computed from Extras_Orig_Contract_Amount.
        /// </summary>
        [JsonProperty("Extras_Revised_Contract_Amt", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Revised_Contract_Amt { get; set; }

        [JsonProperty("Extras_Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Stored_Material { get; set; }

        /// <summary>
        /// The Extras total estimate is not the sum of the Extras_Total_*_Est fields.
        /// </summary>
        [JsonProperty("Extras_Total_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Total_Estimate { get; set; }

        [JsonProperty("Extras_Total_Labor_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Total_Labor_Estimate { get; set; }

        /// <summary>
        /// "Unts" is part of the key as spelled. The value is units, converted like the money
        /// fields.
        /// </summary>
        [JsonProperty("Extras_Total_Labor_Unts_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Total_Labor_Unts_Est { get; set; }

        [JsonProperty("Extras_Total_Material_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Total_Material_Est { get; set; }

        /// <summary>
        /// This tax amount is stored and not computed from the Tax_on_Extras_ fields.
        /// </summary>
        [JsonProperty("Extras_Total_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Total_Tax_Amount { get; set; }

        /// <summary>
        /// Verbal-okay contract changes for Extras are a separate figure from the approved and
        /// potential ones.
        /// </summary>
        [JsonProperty("Extras_Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_Verbal_Okay_Contract_Changes { get; set; }

        /// <summary>
        /// The Extras_WTD_ group carries cost, dollars paid and equipment and labor splits only.
        /// </summary>
        [JsonProperty("Extras_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_WTD_Cost { get; set; }

        [JsonProperty("Extras_WTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_WTD_Dollars_Paid { get; set; }

        [JsonProperty("Extras_WTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_WTD_Equipment_Cost { get; set; }

        /// <summary>
        /// Units are handled as decimals through the same converter.
        /// </summary>
        [JsonProperty("Extras_WTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_WTD_Equipment_Units { get; set; }

        [JsonProperty("Extras_WTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_WTD_Labor_Cost { get; set; }

        /// <summary>
        /// This is the last field of the Extras_WTD_ group.
        /// </summary>
        [JsonProperty("Extras_WTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_WTD_Labor_Units { get; set; }

        /// <summary>
        /// The Extras_YTD_ group has the same shape as the Extras_QTD_ group.
        /// </summary>
        [JsonProperty("Extras_YTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Adjustment { get; set; }

        [JsonProperty("Extras_YTD_Aprvd_Cntrc_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Aprvd_Cntrc_Chgs { get; set; }

        [JsonProperty("Extras_YTD_Aprvd_Est_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Aprvd_Est_Chgs { get; set; }

        /// <summary>
        /// The Extras_YTD_ cost is a stored value.
        /// </summary>
        [JsonProperty("Extras_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Cost { get; set; }

        [JsonProperty("Extras_YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Dollars_Paid { get; set; }

        [JsonProperty("Extras_YTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Payments { get; set; }

        [JsonProperty("Extras_YTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Retainage_Held { get; set; }

        /// <summary>
        /// This is the last field of the Extras_ family.
        /// </summary>
        [JsonProperty("Extras_YTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Extras_YTD_Work_Billed { get; set; }

        /// <summary>
        /// The fax number is a 15-character string, like the other phone fields.
        /// </summary>
        [JsonProperty("Fax_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Fax_Phone { get; set; }

        /// <summary>
        /// The flat rate and the percentage can both be set, and nothing here uses
        /// Finance_Charge_Type to choose between them or clear the unused one.
        /// </summary>
        [JsonProperty("Finance_Charge_Flat_Rate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Finance_Charge_Flat_Rate { get; set; }

        [JsonProperty("Finance_Charge_Percentage", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Finance_Charge_Percentage { get; set; }

        /// <summary>
        /// The finance charge type is free text up to 20 characters.
        /// </summary>
        [JsonProperty("Finance_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Finance_Charge_Type { get; set; }

        /// <summary>
        /// Job is the only property without JsonProperty, so its key comes from the C# name "Job"
        /// and renaming the property changes the key. It also lacks NullValueHandling.Ignore, so
        /// under default settings a null Job is written as "Job": null, while the other null
        /// strings are dropped.
        /// </summary>
        [MaxLength(10)]
        public string Job {get;set;}

        /// <summary>
        /// The link list is one string up to 15999 characters, not a collection. Any separators
        /// inside it are kept as text.
        /// </summary>
        [JsonProperty("Job_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Job_File_Links { get; set; }

        /// <summary>
        /// Notes share the 15999-character limit with Job_File_Links.
        /// </summary>
        [JsonProperty("Job_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Job_Notes { get; set; }

        /// <summary>
        /// The job tax group is separate from the six per-category tax groups.
        /// </summary>
        [JsonProperty("Job_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Job_Tax_Group { get; set; }

        /// <summary>
        /// The JTD_ group holds to-date figures as stored values, and none is recomputed from the
        /// LM_, QTD_ or YTD_ groups.
        /// </summary>
        [JsonProperty("JTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Adjustment { get; set; }

        [JsonProperty("JTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("JTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// JTD_Cost is not the sum of the category costs listed after it. For example,
        /// JTD_Labor_Cost = 50 and JTD_Material_Cost = 30 with JTD_Cost null serializes without a
        /// JTD_Cost key.
        /// </summary>
        [JsonProperty("JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Cost { get; set; }

        [JsonProperty("JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Equipment_Cost { get; set; }

        [JsonProperty("JTD_Equipment_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Equipment_Dollars_Paid { get; set; }

        /// <summary>
        /// This units field is converted by DecimalConverter like the money fields.
        /// </summary>
        [JsonProperty("JTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Equipment_Units { get; set; }

        [JsonProperty("JTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Labor_Cost { get; set; }

        [JsonProperty("JTD_Labor_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Labor_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Labor_Units { get; set; }

        [JsonProperty("JTD_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Material_Cost { get; set; }

        [JsonProperty("JTD_Material_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Material_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Other_Cost { get; set; }

        [JsonProperty("JTD_Other_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Other_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Overhead_Cost { get; set; }

        [JsonProperty("JTD_Overhead_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Overhead_Dollars_Paid { get; set; }

        /// <summary>
        /// Payments, retainage held and work billed are independent JTD figures.
        /// </summary>
        [JsonProperty("JTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Payments { get; set; }

        [JsonProperty("JTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Retainage_Held { get; set; }

        [JsonProperty("JTD_Sub_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Sub_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Subcontract_Cost { get; set; }

        /// <summary>
        /// This is the last field of the JTD_ group.
        /// </summary>
        [JsonProperty("JTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Work_Billed { get; set; }

        /// <summary>
        /// The jurisdiction is free text up to 20 characters.
        /// </summary>
        [JsonProperty("Jurisdiction", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Jurisdiction { get; set; }

        /// <summary>
        /// Labor hours to completion are stored through the decimal converter.
        /// </summary>
        [JsonProperty("Lab_Hrs_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Lab_Hrs_To_Comp { get; set; }

        /// <summary>
        /// The labor tax group allows 6 characters.
        /// </summary>
        [JsonProperty("Labor_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Labor_Tax_Group { get; set; }

        /// <summary>
        /// The last cost update date and the last custom total update date are stored values.
        /// Changing any cost or custom total here does not touch them.
        /// </summary>
        [JsonProperty("Last_Cost_Update", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Cost_Update { get; set; }

        [JsonProperty("Last_Custom_Total_Update", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Custom_Total_Update { get; set; }

        /// <summary>
        /// This is a non-nullable int with no NullValueHandling, so it is always written, as 0 when
        /// unset. A JSON null causes a deserialization error. No 1–31 range is enforced.
        /// </summary>
        [JsonProperty("Last_Day_of_Month")]
        public int Last_Day_of_Month { get; set; }

        /// <summary>
        /// The last draw is stored as text up to 15 characters, not as a number or a date.
        /// </summary>
        [JsonProperty("Last_Draw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Last_Draw { get; set; }

        /// <summary>
        /// The LM_ group repeats the JTD cost, units, payments and billing breakdown for another
        /// period, stored independently.
        /// </summary>
        [JsonProperty("LM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Adjustment { get; set; }

        [JsonProperty("LM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("LM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// LM_Cost is not summed from the LM_ category costs.
        /// </summary>
        [JsonProperty("LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Cost { get; set; }

        [JsonProperty("LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Dollars_Paid { get; set; }

        [JsonProperty("LM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Equipment_Cost { get; set; }

        /// <summary>
        /// This units field shares the decimal converter.
        /// </summary>
        [JsonProperty("LM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Equipment_Units { get; set; }

        [JsonProperty("LM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Labor_Cost { get; set; }

        [JsonProperty("LM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Labor_Units { get; set; }

        [JsonProperty("LM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Material_Cost { get; set; }

        [JsonProperty("LM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Other_Cost { get; set; }

        [JsonProperty("LM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Overhead_Cost { get; set; }

        [JsonProperty("LM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Payments { get; set; }

        [JsonProperty("LM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Retainage_Held { get; set; }

        /// <summary>
        /// This key spells "Subcontract_Cost", while Extras_LM_Sub_Cost uses "Sub_Cost".
        /// </summary>
        [JsonProperty("LM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Subcontract_Cost { get; set; }

        /// <summary>
        /// This is the last field of the LM_ group.
        /// </summary>
        [JsonProperty("LM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Work_Billed { get; set; }

        /// <summary>
        /// This "thru date" is a 20-character string, not a DateTime, so no date parsing or
        /// validation happens and any text passes through. The same applies to LW_Uncond_Thru_Date.
        /// </summary>
        [JsonProperty("LW_Conditional_Thru_Date", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string LW_Conditional_Thru_Date { get; set; }

        /// <summary>
        /// LW_Cost and LW_Dollars_Paid are the only LW_ amounts in the base family.
        /// </summary>
        [JsonProperty("LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LW_Cost { get; set; }

        [JsonProperty("LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LW_Dollars_Paid { get; set; }

        /// <summary>
        /// This is a string like LW_Conditional_Thru_Date, and the two are not compared.
        /// </summary>
        [JsonProperty("LW_Uncond_Thru_Date", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string LW_Uncond_Thru_Date { get; set; }

        /// <summary>
        /// The tolerance is a decimal through DecimalConverter, with no range check.
        /// </summary>
        [JsonProperty("Master_Cmplnc_Tolerance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Master_Cmplnc_Tolerance { get; set; }

        /// <summary>
        /// The material tax group allows 6 characters.
        /// </summary>
        [JsonProperty("Material_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Material_Tax_Group { get; set; }

        [JsonProperty("Min_Vendor_Type_1_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_1_Commitment_LW_Amount { get; set; }

        /// <summary>
        /// This is the non-commitment minimum for vendor type 1.
        /// </summary>
        [JsonProperty("Min_Vendor_Type_1_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_1_LW_Amount { get; set; }

        /// <summary>
        /// These are the vendor type 2 minimums and follow the same pattern.
        /// </summary>
        [JsonProperty("Min_Vendor_Type_2_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_2_Commitment_LW_Amount { get; set; }

        [JsonProperty("Min_Vendor_Type_2_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_2_LW_Amount { get; set; }

        /// <summary>
        /// These are the vendor type 3 minimums.
        /// </summary>
        [JsonProperty("Min_Vendor_Type_3_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_3_Commitment_LW_Amount { get; set; }

        [JsonProperty("Min_Vendor_Type_3_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_3_LW_Amount { get; set; }

        /// <summary>
        /// These are the vendor type 4 minimums and the last pair.
        /// </summary>
        [JsonProperty("Min_Vendor_Type_4_Commitment_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_4_Commitment_LW_Amount { get; set; }

        [JsonProperty("Min_Vendor_Type_4_LW_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Min_Vendor_Type_4_LW_Amount { get; set; }

        /// <summary>
        /// The miscellaneous phone is a 15-character string.
        /// </summary>
        [JsonProperty("Misc_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Misc_Phone { get; set; }

        /// <summary>
        /// Four miscellaneous titles, each up to 30 characters, are independent and optional.
        /// </summary>
        [JsonProperty("Misc_Title_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Misc_Title_1 { get; set; }

        [JsonProperty("Misc_Title_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Misc_Title_2 { get; set; }

        [JsonProperty("Misc_Title_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Misc_Title_3 { get; set; }

        [JsonProperty("Misc_Title_4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Misc_Title_4 { get; set; }

        /// <summary>
        /// Msc_Cat_Amt_1..4 then Msc_CC_Amt_5..6 mirror the Extras_ numbering, with the switch from
        /// "Cat" to "CC" after 4.
        /// </summary>
        [JsonProperty("Msc_Cat_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_1 { get; set; }

        [JsonProperty("Msc_Cat_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_2 { get; set; }

        [JsonProperty("Msc_Cat_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_3 { get; set; }

        [JsonProperty("Msc_Cat_Amt_4", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_4 { get; set; }

        /// <summary>
        /// This key switches to "CC" at number 5.
        /// </summary>
        [JsonProperty("Msc_CC_Amt_5", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_CC_Amt_5 { get; set; }

        [JsonProperty("Msc_CC_Amt_6", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_CC_Amt_6 { get; set; }

        /// <summary>
        /// There are three Msc_Extra_Amt values and three Msc_Job_Amt values, a different count
        /// from the six category amounts.
        /// </summary>
        [JsonProperty("Msc_Extra_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Extra_Amt_1 { get; set; }

        [JsonProperty("Msc_Extra_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Extra_Amt_2 { get; set; }

        [JsonProperty("Msc_Extra_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Extra_Amt_3 { get; set; }

        /// <summary>
        /// The job miscellaneous amounts are numbered 1 to 3 and are independent.
        /// </summary>
        [JsonProperty("Msc_Job_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Job_Amt_1 { get; set; }

        [JsonProperty("Msc_Job_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Job_Amt_2 { get; set; }

        [JsonProperty("Msc_Job_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Job_Amt_3 { get; set; }

        /// <summary>
        /// The VELTEVEX_ group is a base period group parallel to LM_ and NM_, with the same field
        /// breakdown, and its name is used as spelled.
        /// </summary>
        [JsonProperty("VELTEVEX_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Adjustment { get; set; }

        [JsonProperty("VELTEVEX_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("VELTEVEX_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Aprvd_Estimate_Chgs { get; set; }

        [JsonProperty("VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Cost { get; set; }

        [JsonProperty("VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Dollars_Paid { get; set; }

        [JsonProperty("VELTEVEX_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Equipment_Cost { get; set; }

        /// <summary>
        /// This units field shares the decimal converter.
        /// </summary>
        [JsonProperty("VELTEVEX_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Equipment_Units { get; set; }

        [JsonProperty("VELTEVEX_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Labor_Cost { get; set; }

        [JsonProperty("VELTEVEX_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Labor_Units { get; set; }

        [JsonProperty("VELTEVEX_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Material_Cost { get; set; }

        [JsonProperty("VELTEVEX_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Other_Cost { get; set; }

        [JsonProperty("VELTEVEX_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Overhead_Cost { get; set; }

        [JsonProperty("VELTEVEX_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Payments { get; set; }

        [JsonProperty("VELTEVEX_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Retainage_Held { get; set; }

        [JsonProperty("VELTEVEX_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Subcontract_Cost { get; set; }

        /// <summary>
        /// This is the last field of the VELTEVEX_ group.
        /// </summary>
        [JsonProperty("VELTEVEX_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Work_Billed { get; set; }

        /// <summary>
        /// The NM_ group follows the same breakdown as LM_ and VELTEVEX_.
        /// </summary>
        [JsonProperty("NM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Adjustment { get; set; }

        [JsonProperty("NM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("NM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// NM_Cost is stored, not summed.
        /// </summary>
        [JsonProperty("NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Cost { get; set; }

        [JsonProperty("NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Dollars_Paid { get; set; }

        [JsonProperty("NM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Equipment_Cost { get; set; }

        [JsonProperty("NM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Equipment_Units { get; set; }

        [JsonProperty("NM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Labor_Cost { get; set; }

        [JsonProperty("NM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Labor_Units { get; set; }

        [JsonProperty("NM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Material_Cost { get; set; }

        [JsonProperty("NM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Other_Cost { get; set; }

        [JsonProperty("NM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Overhead_Cost { get; set; }

        [JsonProperty("NM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Payments { get; set; }

        [JsonProperty("NM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Retainage_Held { get; set; }

        [JsonProperty("NM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Subcontract_Cost { get; set; }

        /// <summary>
        /// This is the last field of the NM_ group.
        /// </summary>
        [JsonProperty("NM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Work_Billed { get; set; }

        /// <summary>
        /// This is a non-nullable bool that is always written, false by default. A JSON null here
        /// fails to deserialize.
        /// </summary>
        [JsonProperty("On_Hold")]
        public bool On_Hold { get; set; }

        /// <summary>
        /// The operator stamp is free text up to 20 characters and is not set automatically.
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// This bool is always written and defaults to false. It does not lock Original_Estimate or
        /// any other field.
        /// </summary>
        [JsonProperty("Orig_Estimate_Finalized")]
        public bool Orig_Estimate_Finalized { get; set; }

        [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Commitment { get; set; }

        [JsonProperty("Original_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Contract_Amount { get; set; }

        /// <summary>
        /// The original estimate stands apart from Total_Estimate and Pending_Estimate_Changes.
        /// </summary>
        [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Estimate { get; set; }

        /// <summary>
        /// The other and overhead tax groups allow 6 characters, like the other tax groups.
        /// </summary>
        [JsonProperty("Other_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Other_Tax_Group { get; set; }

        [JsonProperty("Overhead_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Overhead_Tax_Group { get; set; }

        /// <summary>
        /// The owner contract ID is a 15-character string.
        /// </summary>
        [JsonProperty("Owner_Contract_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Owner_Contract_ID { get; set; }

        [JsonProperty("Pending_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Pending_Commitment_Changes { get; set; }

        /// <summary>
        /// Pending estimate changes are not applied to any estimate field.
        /// </summary>
        [JsonProperty("Pending_Estimate_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Pending_Estimate_Changes { get; set; }

        /// <summary>
        /// The percent complete has no range check, so values such as 150 or -5 are kept.
        /// </summary>
        [JsonProperty("Percent_Complete", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Percent_Complete { get; set; }

        /// <summary>
        /// Potential change orders are a separate figure from the approved, requested and verbal
        /// amounts.
        /// </summary>
        [JsonProperty("Potential_CO_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Potential_CO_Contract_Changes { get; set; }

        /// <summary>
        /// Four Produce_ lien waiver flags, one per vendor type, are always written and default to
        /// false.
        /// </summary>
        [JsonProperty("Produce_Vendor_Type_1_Lien_Waiver")]
        public bool Produce_Vendor_Type_1_Lien_Waiver { get; set; }

        [JsonProperty("Produce_Vendor_Type_2_Lien_Waiver")]
        public bool Produce_Vendor_Type_2_Lien_Waiver { get; set; }

        [JsonProperty("Produce_Vendor_Type_3_Lien_Waiver")]
        public bool Produce_Vendor_Type_3_Lien_Waiver { get; set; }

        [JsonProperty("Produce_Vendor_Type_4_Lien_Waiver")]
        public bool Produce_Vendor_Type_4_Lien_Waiver { get; set; }

        /// <summary>
        /// The project manager name allows 30 characters and the email 50. No email format is
        /// checked here.
        /// </summary>
        [JsonProperty("Project_Manager", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Project_Manager { get; set; }

        [JsonProperty("Project_Manager_Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string Project_Manager_Email { get; set; }

        /// <summary>
        /// The QTD_ group carries totals without category splits, matching the Extras_QTD_ shape.
        /// </summary>
        [JsonProperty("QTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Adjustment { get; set; }

        [JsonProperty("QTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("QTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// QTD_Cost is stored as given.
        /// </summary>
        [JsonProperty("QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Cost { get; set; }

        [JsonProperty("QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Dollars_Paid { get; set; }

        [JsonProperty("QTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Payments { get; set; }

        [JsonProperty("QTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Retainage_Held { get; set; }

        /// <summary>
        /// This is the last field of the QTD_ group.
        /// </summary>
        [JsonProperty("QTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Work_Billed { get; set; }

        /// <summary>
        /// The receivable balance is stored, not computed from billed and paid amounts.
        /// </summary>
        [JsonProperty("Receivable_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Receivable_Balance { get; set; }

        /// <summary>
        /// Eight Req_ flags, two per vendor type, are always written, false by default, and fail on
        /// a JSON null.
        /// </summary>
        [JsonProperty("Req_Vendor_Type_1_Certified_Rpts")]
        public bool Req_Vendor_Type_1_Certified_Rpts { get; set; }

        [JsonProperty("Req_Vendor_Type_1_Master_Approval")]
        public bool Req_Vendor_Type_1_Master_Approval { get; set; }

        [JsonProperty("Req_Vendor_Type_2_Certified_Rpts")]
        public bool Req_Vendor_Type_2_Certified_Rpts { get; set; }

        [JsonProperty("Req_Vendor_Type_2_Master_Approval")]
        public bool Req_Vendor_Type_2_Master_Approval { get; set; }

        [JsonProperty("Req_Vendor_Type_3_Certified_Rpts")]
        public bool Req_Vendor_Type_3_Certified_Rpts { get; set; }

        [JsonProperty("Req_Vendor_Type_3_Master_Approval")]
        public bool Req_Vendor_Type_3_Master_Approval { get; set; }

        [JsonProperty("Req_Vendor_Type_4_Certified_Rpts")]
        public bool Req_Vendor_Type_4_Certified_Rpts { get; set; }

        [JsonProperty("Req_Vendor_Type_4_Master_Approval")]
        public bool Req_Vendor_Type_4_Master_Approval { get; set; }

        /// <summary>
        /// Retainage_Percent and Retainage_Percent_216 are separate keys with separate values.
        /// Neither is derived from the other.
        /// </summary>
        [JsonProperty("Retainage_Percent", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Retainage_Percent { get; set; }

        [JsonProperty("Retainage_Percent_216", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Retainage_Percent_216 { get; set; }

        /// <summary>
        /// Revenue_Account allows 15 characters, while Revenue_Account_165 allows 25. They are
        /// stored independently.
        /// </summary>
        [JsonProperty("Revenue_Account", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Revenue_Account { get; set; }

        [JsonProperty("Revenue_Account_165", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string Revenue_Account_165 { get; set; }

        /// <summary>
        /// The revenue recognition method is text up to 20 characters.
        /// </summary>
        [JsonProperty("Revenue_Recog_Method", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Revenue_Recog_Method { get; set; }

        [JsonProperty("Revised_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Revised_Commitment { get; set; }

        /// <summary>
        /// The revised completion and start dates do not replace the estimated or actual dates.
        /// </summary>
        [JsonProperty("Revised_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Revised_Comp_Date { get; set; }

        [JsonProperty("Revised_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Revised_Contract_Amount { get; set; }

        [JsonProperty("Revised_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Revised_Start_Date { get; set; }

        /// <summary>
        /// The scope of work is limited to 1000 characters as declared metadata.
        /// </summary>
        [JsonProperty("Scope_of_Work", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1000)]
        public string Scope_of_Work { get; set; }

        /// <summary>
        /// The security ID is a 38-character string and is not parsed.
        /// </summary>
        [JsonProperty("Security_ID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(38)]
        public string Security_ID { get; set; }

        /// <summary>
        /// The site phone is a 15-character string.
        /// </summary>
        [JsonProperty("Site_Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Site_Phone { get; set; }

        [JsonProperty("Size", NullValueHandling = NullValueHandling.Ignore)]
        public int? Size { get; set; }

        /// <summary>
        /// The job state allows 4 characters.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        /// <summary>
        /// The status is free text up to 20 characters, not an enum.
        /// </summary>
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        /// <summary>
        /// Stored material is independent of Extras_Stored_Material.
        /// </summary>
        [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Stored_Material { get; set; }

        /// <summary>
        /// The subcontract tax group allows 6 characters.
        /// </summary>
        [JsonProperty("Subcontract_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Subcontract_Tax_Group { get; set; }

        /// <summary>
        /// The superintendent email allows 50 characters, with no format check.
        /// </summary>
        [JsonProperty("Superintendent_Email", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string Superintendent_Email { get; set; }

        /// <summary>
        /// The Tax_on_Extras_ fields pair a cost with a dollars-paid figure for each period group,
        /// using shortened forms such as "Dollrs_Pd" and "DP" that must stay as spelled.
        /// </summary>
        [JsonProperty("Tax_on_Extras_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_JTD_Cost { get; set; }

        [JsonProperty("Tax_on_Extras_JTD_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_JTD_Dollrs_Pd { get; set; }

        [JsonProperty("Tax_on_Extras_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_LM_Cost { get; set; }

        [JsonProperty("Tax_on_Extras_LM_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_LM_Dollrs_Pd { get; set; }

        [JsonProperty("Tax_on_Extras_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_LW_Cost { get; set; }

        [JsonProperty("Tax_on_Extras_LW_DP", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_LW_DP { get; set; }

        [JsonProperty("Tax_on_Extras_VELTEVEX_Cst", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_VELTEVEX_Cst { get; set; }

        [JsonProperty("Tax_on_Extras_VELTEVEX_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_VELTEVEX_Dollrs_Pd { get; set; }

        [JsonProperty("Tax_on_Extras_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_NM_Cost { get; set; }

        [JsonProperty("Tax_on_Extras_NM_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_NM_Dollrs_Pd { get; set; }

        [JsonProperty("Tax_on_Extras_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_QTD_Cost { get; set; }

        [JsonProperty("Tax_on_Extras_QTD_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_QTD_Dollrs_Pd { get; set; }

        [JsonProperty("Tax_on_Extras_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_WTD_Cost { get; set; }

        [JsonProperty("Tax_on_Extras_WTD_DP", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_WTD_DP { get; set; }

        [JsonProperty("Tax_on_Extras_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_YTD_Cost { get; set; }

        /// <summary>
        /// This is the last Tax_on_Extras_ field.
        /// </summary>
        [JsonProperty("Tax_on_Extras_YTD_Dollrs_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_Extras_YTD_Dollrs_Pd { get; set; }

        /// <summary>
        /// The Tax_on_ fields give the base-family tax figures per period. They are not summed into
        /// Total_Tax_Amount.
        /// </summary>
        [JsonProperty("Tax_on_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_JTD_Cost { get; set; }

        [JsonProperty("Tax_on_JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_JTD_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LM_Cost { get; set; }

        [JsonProperty("Tax_on_LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LM_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LW_Cost { get; set; }

        [JsonProperty("Tax_on_LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LW_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_VELTEVEX_Cost { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_VELTEVEX_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_NM_Cost { get; set; }

        [JsonProperty("Tax_on_NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_NM_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_QTD_Cost { get; set; }

        [JsonProperty("Tax_on_QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_QTD_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_WTD_Cost { get; set; }

        /// <summary>
        /// This key ends in "Dollars_Pd", which differs from both the "Dollars_Paid" and
        /// "Dollrs_Pd" forms.
        /// </summary>
        [JsonProperty("Tax_on_WTD_Dollars_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_WTD_Dollars_Pd { get; set; }

        [JsonProperty("Tax_on_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_YTD_Cost { get; set; }

        /// <summary>
        /// This is the last Tax_on_ field.
        /// </summary>
        [JsonProperty("Tax_on_YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_YTD_Dollars_Paid { get; set; }

        /// <summary>
        /// Newtonsoft writes a TimeSpan as its invariant string form, so 13 hours 45 minutes
        /// becomes "13:45:00", and a value of one day or more gains a day prefix such as
        /// "1.00:00:00". A null value is omitted.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

        /// <summary>
        /// The Total_ fields split commitments and estimates by category, and each is a stored
        /// value.
        /// </summary>
        [JsonProperty("Total_Equipment_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Equipment_Commitment { get; set; }

        [JsonProperty("Total_Equipment_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Equipment_Estimate { get; set; }

        [JsonProperty("Total_Equipment_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Equipment_Units_Est { get; set; }

        /// <summary>
        /// Total_Estimate is not the sum of the Total_*_Estimate category fields.
        /// </summary>
        [JsonProperty("Total_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Estimate { get; set; }

        /// <summary>
        /// The labor commitment and labor estimate are separate totals, with no comparison here.
        /// </summary>
        [JsonProperty("Total_Labor_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Labor_Commitment { get; set; }

        [JsonProperty("Total_Labor_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Labor_Estimate { get; set; }

        /// <summary>
        /// This units total passes through the decimal converter like the money totals.
        /// </summary>
        [JsonProperty("Total_Labor_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Labor_Units_Est { get; set; }

        [JsonProperty("Total_Material_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Material_Commitment { get; set; }

        [JsonProperty("Total_Material_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Material_Estimate { get; set; }

        [JsonProperty("Total_Other_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Other_Commitment { get; set; }

        [JsonProperty("Total_Other_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Other_Estimate { get; set; }

        [JsonProperty("Total_Overhead_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Overhead_Commitment { get; set; }

        [JsonProperty("Total_Overhead_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Overhead_Estimate { get; set; }

        [JsonProperty("Total_Sub_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Sub_Commitment { get; set; }

        [JsonProperty("Total_Subcontract_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Subcontract_Est { get; set; }

        /// <summary>
        /// This tax total is stored and is not computed from the Tax_on_ fields.
        /// </summary>
        [JsonProperty("Total_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Tax_Amount { get; set; }

        /// <summary>
        /// The job type is free text up to 15 characters.
        /// </summary>
        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Type { get; set; }

        /// <summary>
        /// The unit description allows 6 characters.
        /// </summary>
        [JsonProperty("Unit_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Unit_Description { get; set; }

        /// <summary>
        /// This bool is always written and defaults to false. It does not change how any other
        /// field is handled in this class.
        /// </summary>
        [JsonProperty("Use_PJ_Change_Management")]
        public bool Use_PJ_Change_Management { get; set; }

        /// <summary>
        /// Four Use_ flags, one per vendor type, sit beside the
        /// Min_Vendor_Type_n_Commitment_LW_Amount fields. Nothing here makes an amount depend on
        /// its flag.
        /// </summary>
        [JsonProperty("Use_Vendor_Type_1_Commitment_LW_Amount")]
        public bool Use_Vendor_Type_1_Commitment_LW_Amount { get; set; }

        [JsonProperty("Use_Vendor_Type_2_Commitment_LW_Amount")]
        public bool Use_Vendor_Type_2_Commitment_LW_Amount { get; set; }

        [JsonProperty("Use_Vendor_Type_3_Commitment_LW_Amount")]
        public bool Use_Vendor_Type_3_Commitment_LW_Amount { get; set; }

        [JsonProperty("Use_Vendor_Type_4_Commitment_LW_Amount")]
        public bool Use_Vendor_Type_4_Commitment_LW_Amount { get; set; }

        /// <summary>
        /// Two user-defined keys, each up to 30 characters, are optional and independent.
        /// </summary>
        [JsonProperty("User_Def_Key_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string User_Def_Key_1 { get; set; }

        [JsonProperty("User_Def_Key_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string User_Def_Key_2 { get; set; }

        /// <summary>
        /// Verbal-okay contract changes are stored apart from the approved and potential amounts.
        /// </summary>
        [JsonProperty("Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Verbal_Okay_Contract_Changes { get; set; }

        /// <summary>
        /// Work_Local and Work_State each allow 10 characters, more than the 4 allowed for State.
        /// </summary>
        [JsonProperty("Work_Local", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Work_Local { get; set; }

        [JsonProperty("Work_State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Work_State { get; set; }

        /// <summary>
        /// The workers' comp group allows 6 characters, like the tax group fields.
        /// </summary>
        [JsonProperty("Workers_Comp_Group", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string Workers_Comp_Group { get; set; }

        /// <summary>
        /// The WTD_ group carries cost, dollars paid and equipment and labor splits, matching
        /// Extras_WTD_.
        /// </summary>
        [JsonProperty("WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Cost { get; set; }

        [JsonProperty("WTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Dollars_Paid { get; set; }

        [JsonProperty("WTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Equipment_Cost { get; set; }

        /// <summary>
        /// These units fields go through the decimal converter.
        /// </summary>
        [JsonProperty("WTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Equipment_Units { get; set; }

        [JsonProperty("WTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Labor_Cost { get; set; }

        [JsonProperty("WTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Labor_Units { get; set; }

        /// <summary>
        /// The YTD_ group has the same shape as QTD_.
        /// </summary>
        [JsonProperty("YTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Adjustment { get; set; }

        [JsonProperty("YTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("YTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// YTD_Cost is stored as given.
        /// </summary>
        [JsonProperty("YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Cost { get; set; }

        [JsonProperty("YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Dollars_Paid { get; set; }

        [JsonProperty("YTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Payments { get; set; }

        [JsonProperty("YTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Retainage_Held { get; set; }

        /// <summary>
        /// This is the last period field in output order.
        /// </summary>
        [JsonProperty("YTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Work_Billed { get; set; }

        /// <summary>
        /// The job ZIP is a 10-character string, so leading zeros are kept.
        /// </summary>
        [JsonProperty("ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ZIP_Code { get; set; }


        /// <summary>
        /// The public parameterless constructor is what Newtonsoft uses to build the object before
        /// filling it from JSON. It sets nothing, so strings, dates, decimals and Size start null,
        /// bools start false and Last_Day_of_Month starts at 0 until the JSON or the caller
        /// supplies values.
        /// </summary>
        public JobDto()
        {

        }
    }
}
