/*
 * Carries one employee record as JSON, with every value optional. Each property is nullable and
 * has NullValueHandling.Ignore on its JsonProperty attribute. A property left null is therefore
 * left out of serialized output, and a JSON null on input leaves the property null. The JSON keys
 * come from the C# property names themselves, so renaming a property renames its key in every
 * payload. The MaxLength attributes only state limits for a DataAnnotations validator: Json.NET
 * does not check them when reading or writing, so an overlong string passes through serialization
 * unchanged.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Sage300.DataApi;
using System.Collections.Generic;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    /// <summary>
    /// There is no constructor or logic, so a new instance starts with every property null.
    /// Serializing new EmployeeDto() therefore gives just {}, and each property you set adds
    /// exactly one key.
    /// </summary>
    public class EmployeeDto : IEntityWithCustomFields {
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACA_Coverage_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACA_Exempt { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACA_Policy_Origin_Code { get; set; }
        /// <summary>
        /// DecimalConverter from the DataApi namespace reads and writes this amount in place of
        /// Json.NET's default decimal handling. The same attribute sits on Last_Check_Amount and
        /// Max_Check_Amount.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ACA_Premium_Share { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACA_Safe_Harbor_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_1 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_2 { get; set; }
        /// <summary>
        /// Being nullable, a flag has three states that survive a round trip: true, false and
        /// absent. A false is still written, while a null is dropped from the output.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Auto_Bill_Revenue { get; set; }
        /// <summary>
        /// Json.NET reads and writes DateTime values as ISO 8601 text by default, unless the
        /// serializer settings in use say otherwise.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Birth_Date { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Certified_Class { get; set; }
        /// <summary>
        /// The ten Check_List flags are independent of one another. Setting only Check_List_3 to
        /// true and leaving the rest null writes just {"Check_List_3":true}.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_1 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_10 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_2 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_3 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_4 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_5 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_6 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_7 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_8 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Check_List_9 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string City { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Country { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Custom_Sort { get; set; }
        /// <summary>
        /// Date_Stamp holds a DateTime, while Time_Stamp further down holds a separate TimeSpan.
        /// They travel as two distinct keys, and nothing in this class joins them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Department { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string EIC_Status { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Electronic_W2_Only { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(50)]
        public string Email_address { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Employee { get; set; }
        /// <summary>
        /// The 15999 limit, shared with Employee_Notes, is far above that of any other text field
        /// here. Like every MaxLength in this class, it only matters where a validator runs.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Employee_File_Links { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(35)]
        public string Employee_Name { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Employee_Notes { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string EQ_Cost_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Equipment { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Ethnic { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Exclude_From_Cert_Report { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string Filing_Status { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Foreign_Postal_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(23)]
        public string Foreign_State { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Gender { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? HIRE_Act_Qualified { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Hire_Date { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string JC_Cost_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Job { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Last_Check_Amount { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Check_Date { get; set; }
        /// <summary>
        /// A JSON number outside the Int32 range makes Json.NET throw during deserialization rather
        /// than clip the value. The same holds for Misc_Tax_Code and Personal_Exemptions.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Last_Check_Number { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Max_Check_Amount { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Misc_1 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Misc_2 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Misc_Tax_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Mobile_Phone { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Occupation { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Pay_Group { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Pay_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Personal_Exemptions { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Phone_Number { get; set; }
        /// <summary>
        /// The attribute gives no explicit name, so the JSON key is exactly rd_Party_Sick_Pay_3.
        /// Changing the identifier changes the key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? rd_Party_Sick_Pay_3 { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Rehire_Date { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Resident_Local { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Resident_State { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Retirement_Plan { get; set; }
        /// <summary>
        /// This is limited to one character, so a validator rejects a value such as "12", although
        /// Json.NET would carry it unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(1)]
        public string Shift { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Skill_Level { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? SM_Employee { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(11)]
        public string Social_Security_Number { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Standard_Occ_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Termination_Date { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Termination_Reason { get; set; }
        /// <summary>
        /// Json.NET writes a TimeSpan in its constant text form, for example "13:45:30", and parses
        /// that same form back.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Title { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Union_Class { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Union_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Union_Local { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Use_Employee_Work_State { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public bool? Use_W4_Amounts { get; set; }
        /// <summary>
        /// Unlike the amounts above, these three W4 decimals have no DecimalConverter attribute.
        /// Json.NET's default decimal reading and writing applies to them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal? W4_Deductions { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal? W4_Dependents { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public decimal? W4_Other_Income { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string WC_Code { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Work_Local { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Work_State { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Workers_Comp_State { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Zip_Code { get; set; }
        /// <summary>
        /// Here Row_ID and Row_Version have no MaxLength, so a validator puts no length limit on
        /// them. EmployeeFringe, by contrast, limits them to 36 and 20 characters.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [Newtonsoft.Json.JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        /// <summary>
        /// This property is read from and written to the "__custom_fields" key rather than a key
        /// named after the property, and a null dictionary is omitted. On input, the object-typed
        /// values arrive as Json.NET's own types: whole numbers as long, fractions as double, text
        /// as string, and nested objects or arrays as JObject or JArray. Callers should check the
        /// type before casting.
        /// </summary>
        [JsonProperty("__custom_fields", NullValueHandling = NullValueHandling.Ignore)]
        public IDictionary<string,object> CustomFields { get; set; }
    }
}
