/*
 * Holds one job record as a flat set of string, decimal, integer and boolean properties that
 * Newtonsoft.Json maps to and from JSON keys spelled exactly like the property names. Every string
 * and nullable property except Job is marked to be left out of serialized output while null, so a
 * partly filled object yields JSON carrying only the fields that were set. The non-nullable flags
 * and Last_Day_of_Month have no such marking and are always written. String lengths are declared
 * through MaxLength and decimals pass through DecimalConverter; the class has no methods and no
 * checks of its own.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;

/// <summary>
/// Newtonsoft.Json writes properties in declaration order by default, so the key order in the
/// output follows the order here. That order sorts names as text, so Checklist_1 is followed by
/// Checklist_10, Checklist_11 and Checklist_12 before Checklist_2. Adding a property elsewhere
/// moves its key within the JSON accordingly.
/// </summary>
public class JobBasicDto
{
    /// <summary>
    /// NullValueHandling.Ignore drops this key from serialized JSON while the value is null. On
    /// reading, a JSON null leaves the property at its current value instead of assigning null.
    /// Every property below that repeats this setting behaves the same way.
    /// </summary>
    [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Address_1 { get; set; }

    [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Address_2 { get; set; }

    [JsonProperty("AR_Customer", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string AR_Customer { get; set; }

    [JsonProperty("Bill_to_Address_1", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Bill_to_Address_1 { get; set; }

    [JsonProperty("Bill_to_Address_2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Bill_to_Address_2 { get; set; }

    [JsonProperty("Bill_to_city", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Bill_to_city { get; set; }

    [JsonProperty("Bill_to_state", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(4)]
    public string Bill_to_state { get; set; }

    [JsonProperty("Bill_to_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Bill_to_ZIP_Code { get; set; }

    [JsonProperty("Billing_Level", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Billing_Level { get; set; }

    [JsonProperty("Billing_Method", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Billing_Method { get; set; }

    /// <summary>
    /// Reading and writing of this value go through DecimalConverter rather than the serializer's
    /// own decimal handling. Because the property is nullable, a missing value stays null and is
    /// omitted on output. This keeps "not supplied" distinct from zero.
    /// </summary>
    [JsonProperty("Burden_Percent", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Burden_Percent { get; set; }

    [JsonProperty("Cert_Rpt_Week_Ending_Day", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Cert_Rpt_Week_Ending_Day { get; set; }

    [JsonProperty("Certified_Project", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(21)]
    public string Certified_Project { get; set; }

    /// <summary>
    /// The checklist flags are non-nullable and have no null handling, so each one is always
    /// written. A missing key leaves false, which cannot be told apart from an explicit false. A
    /// JSON null for any of them fails to convert to bool and makes deserialization throw.
    /// </summary>
    [JsonProperty("Checklist_1")] public bool Checklist_1 { get; set; }

    [JsonProperty("Checklist_10")] public bool Checklist_10 { get; set; }

    [JsonProperty("Checklist_11")] public bool Checklist_11 { get; set; }

    [JsonProperty("Checklist_12")] public bool Checklist_12 { get; set; }

    [JsonProperty("Checklist_2")] public bool Checklist_2 { get; set; }

    [JsonProperty("Checklist_3")] public bool Checklist_3 { get; set; }

    [JsonProperty("Checklist_4")] public bool Checklist_4 { get; set; }

    [JsonProperty("Checklist_5")] public bool Checklist_5 { get; set; }

    [JsonProperty("Checklist_6")] public bool Checklist_6 { get; set; }

    [JsonProperty("Checklist_7")] public bool Checklist_7 { get; set; }

    [JsonProperty("Checklist_8")] public bool Checklist_8 { get; set; }

    [JsonProperty("Checklist_9")] public bool Checklist_9 { get; set; }

    /// <summary>
    /// The site address fields (City, State, ZIP_Code, Address_1/2) are separate properties from
    /// the Bill_to_ and Customer_ groups. Setting one group never fills the others.
    /// </summary>
    [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string City { get; set; }

    [JsonProperty("Contract_Type", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Contract_Type { get; set; }

    [JsonProperty("Cost_Account", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(25)]
    public string Cost_Account { get; set; }

    [JsonProperty("Cost_Account_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Cost_Account_Group { get; set; }

    [JsonProperty("Cost_Account_Prefix", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(22)]
    public string Cost_Account_Prefix { get; set; }

    [JsonProperty("Cost_of_Sales_Account", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(25)]
    public string Cost_of_Sales_Account { get; set; }

    [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Customer { get; set; }

    [JsonProperty("Customer_Address_1", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Customer_Address_1 { get; set; }

    [JsonProperty("Customer_Address_2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Customer_Address_2 { get; set; }

    [JsonProperty("Customer_City", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Customer_City { get; set; }

    [JsonProperty("Customer_Contact_1", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Customer_Contact_1 { get; set; }

    [JsonProperty("Customer_Contact_2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Customer_Contact_2 { get; set; }

    [JsonProperty("Customer_FAX", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Customer_FAX { get; set; }

    [JsonProperty("Customer_Name", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Customer_Name { get; set; }

    [JsonProperty("Customer_Phone_1", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Customer_Phone_1 { get; set; }

    [JsonProperty("Customer_Phone_2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Customer_Phone_2 { get; set; }

    [JsonProperty("Customer_State", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(4)]
    public string Customer_State { get; set; }

    [JsonProperty("Customer_ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Customer_ZIP_Code { get; set; }

    [JsonProperty("Daily_Entry_Control", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Daily_Entry_Control { get; set; }

    [JsonProperty("Default_Revenue_Code", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(12)]
    public string Default_Revenue_Code { get; set; }

    [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Description { get; set; }

    [JsonProperty("Equipment_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Equipment_Tax_Group { get; set; }

    /// <summary>
    /// Like the checklist flags, this is always serialized and is false when the key is absent from
    /// the input.
    /// </summary>
    [JsonProperty("Exempt_from_Finance_Charge")]
    public bool Exempt_from_Finance_Charge { get; set; }

    [JsonProperty("Extras", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Extras { get; set; }

    [JsonProperty("Fax_Phone", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Fax_Phone { get; set; }

    /// <summary>
    /// The flat-rate and percentage finance-charge amounts are independent nullable values. Either,
    /// both or neither may be present in the JSON, and nothing here ties them to
    /// Finance_Charge_Type.
    /// </summary>
    [JsonProperty("Finance_Charge_Flat_Rate", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Finance_Charge_Flat_Rate { get; set; }

    [JsonProperty("Finance_Charge_Percentage", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Finance_Charge_Percentage { get; set; }

    [JsonProperty("Finance_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Finance_Charge_Type { get; set; }

    /// <summary>
    /// Job has no JsonProperty attribute, so it is keyed by its property name and follows the
    /// serializer's own null handling. Under default settings, a null Job is written as an explicit
    /// null rather than left out like the strings around it.
    /// </summary>
    [MaxLength(10)]
    public string Job { get; set; }

    [JsonProperty("Job_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Job_Tax_Group { get; set; }

    [JsonProperty("Jurisdiction", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Jurisdiction { get; set; }

    [JsonProperty("Labor_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Labor_Tax_Group { get; set; }

    /// <summary>
    /// This plain int is always written and reads as 0 when the key is missing. A JSON null cannot
    /// convert to int, so deserialization throws.
    /// </summary>
    [JsonProperty("Last_Day_of_Month")] public int Last_Day_of_Month { get; set; }

    [JsonProperty("Master_Cmplnc_Tolerance", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Master_Cmplnc_Tolerance { get; set; }

    [JsonProperty("Material_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Material_Tax_Group { get; set; }

    [JsonProperty("Misc_Phone", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Misc_Phone { get; set; }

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
    /// On_Hold and Orig_Estimate_Finalized are non-nullable flags like the checklist ones. They are
    /// always present in the output and default to false.
    /// </summary>
    [JsonProperty("On_Hold")] public bool On_Hold { get; set; }

    [JsonProperty("Orig_Estimate_Finalized")]
    public bool Orig_Estimate_Finalized { get; set; }

    /// <summary>
    /// Original and revised amounts are stored side by side as independent nullable decimals.
    /// Nothing here derives one from the other, so a caller must set each explicitly.
    /// </summary>
    [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Original_Commitment { get; set; }

    [JsonProperty("Original_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Original_Contract_Amount { get; set; }

    [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Original_Estimate { get; set; }

    [JsonProperty("Other_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Other_Tax_Group { get; set; }

    [JsonProperty("Overhead_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Overhead_Tax_Group { get; set; }

    [JsonProperty("Owner_Contract_ID", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Owner_Contract_ID { get; set; }

    [JsonProperty("Project_Manager", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string Project_Manager { get; set; }

    /// <summary>
    /// The email fields allow 50 characters, the widest of the short text fields. Scope_of_Work, at
    /// 1000, is the only longer one.
    /// </summary>
    [JsonProperty("Project_Manager_Email", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(50)]
    public string Project_Manager_Email { get; set; }

    [JsonProperty("Retainage_Percent", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Retainage_Percent { get; set; }

    [JsonProperty("Revenue_Account", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Revenue_Account { get; set; }

    [JsonProperty("Revenue_Recog_Method", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Revenue_Recog_Method { get; set; }

    [JsonProperty("Revised_Commitment", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Revised_Commitment { get; set; }

    [JsonProperty("Revised_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Revised_Contract_Amount { get; set; }

    [JsonProperty("Scope_of_Work", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(1000)]
    public string Scope_of_Work { get; set; }

    [JsonProperty("Security_ID", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(38)]
    public string Security_ID { get; set; }

    [JsonProperty("Site_Phone", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Site_Phone { get; set; }

    /// <summary>
    /// Size is a nullable int with no MaxLength and no converter, so it uses the serializer's
    /// standard integer conversion. It is omitted on output while null.
    /// </summary>
    [JsonProperty("Size", NullValueHandling = NullValueHandling.Ignore)]
    public int? Size { get; set; }

    [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(4)]
    public string State { get; set; }

    [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(20)]
    public string Status { get; set; }

    [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Stored_Material { get; set; }

    [JsonProperty("Subcontract_Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Subcontract_Tax_Group { get; set; }

    [JsonProperty("Superintendent_Email", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(50)]
    public string Superintendent_Email { get; set; }

    [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(15)]
    public string Type { get; set; }

    [JsonProperty("Unit_Description", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Unit_Description { get; set; }

    /// <summary>
    /// This flag is always written and is false when missing, like the other non-nullable booleans.
    /// </summary>
    [JsonProperty("Use_PJ_Change_Management")]
    public bool Use_PJ_Change_Management { get; set; }

    [JsonProperty("User_Def_Key_1", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string User_Def_Key_1 { get; set; }

    [JsonProperty("User_Def_Key_2", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(30)]
    public string User_Def_Key_2 { get; set; }

    /// <summary>
    /// This decimal is read and written through DecimalConverter and omitted while null, matching
    /// the other nullable amounts above.
    /// </summary>
    [JsonProperty("Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
    [JsonConverter(typeof(DecimalConverter))]
    public decimal? Verbal_Okay_Contract_Changes { get; set; }

    [JsonProperty("Work_Local", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Work_Local { get; set; }

    [JsonProperty("Work_State", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string Work_State { get; set; }

    [JsonProperty("Workers_Comp_Group", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(6)]
    public string Workers_Comp_Group { get; set; }

    /// <summary>
    /// The ZIP code is kept as a string rather than a number, so leading zeros are preserved
    /// through serialization.
    /// </summary>
    [JsonProperty("ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
    [MaxLength(10)]
    public string ZIP_Code { get; set; }
}
