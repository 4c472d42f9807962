/*
 * Maps a flat JSON record about a check onto typed properties for Newtonsoft.Json. Each property
 * is bound to the JSON name in its JsonProperty attribute, not to its C# name. Every property
 * carries NullValueHandling.Ignore. On serialization a null string is left out of the output. On
 * deserialization a JSON null is skipped, so a string stays null and a decimal, DateTime or
 * TimeSpan keeps its default value, such as 0 or DateTime.MinValue. The class holds only get/set
 * properties and has no logic of its own.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models
{
    public class CheckDto
    {
        /// <summary>
        /// The JSON name Bank_Account matches the C# name here, while most other properties drop
        /// the underscores in C#. A C# property can be renamed freely as long as its JsonProperty
        /// name stays the same.
        /// </summary>
        [JsonProperty("Bank_Account", NullValueHandling = NullValueHandling.Ignore)]
        public string Bank_Account { get; set; }
        /// <summary>
        /// Held as a decimal, so a JSON number binds directly, and a string that cannot be parsed
        /// as a number makes deserialization fail.
        /// </summary>
        [JsonProperty("Check", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Check { get; set; }
        [JsonProperty("Check_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime CheckDate { get; set; }
        /// <summary>
        /// PaymentID and OldPaymentID are both decimals. A missing or null value leaves 0, which
        /// can't be told apart from a real 0 once deserialized.
        /// </summary>
        [JsonProperty("Payment_ID", NullValueHandling = NullValueHandling.Ignore)]
        public decimal PaymentID { get; set; }
        [JsonProperty("Old_Payment_ID", NullValueHandling = NullValueHandling.Ignore)]
        public decimal OldPaymentID { get; set; }
        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Amount { get; set; }
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        public string Vendor { get; set; }
        [JsonProperty("Check_Type", NullValueHandling = NullValueHandling.Ignore)]
        public string CheckType { get; set; }
        [JsonProperty("Associated_Check", NullValueHandling = NullValueHandling.Ignore)]
        public decimal AssociatedCheck { get; set; }
        /// <summary>
        /// The Smry_Payee_* fields are plain strings with no length or format checks in this class.
        /// </summary>
        [JsonProperty("Smry_Payee_Name", NullValueHandling = NullValueHandling.Ignore)]
        public string SmryPayeeName { get; set; }
        [JsonProperty("Smry_Payee_Address_1", NullValueHandling = NullValueHandling.Ignore)]
        public string SmryPayeeAddress1 { get; set; }
        [JsonProperty("Smry_Payee_Address_2", NullValueHandling = NullValueHandling.Ignore)]
        public string SmryPayeeAddress2 { get; set; }
        [JsonProperty("Smry_Payee_City", NullValueHandling = NullValueHandling.Ignore)]
        public string SmryPayeeCity { get; set; }
        [JsonProperty("Smry_Payee_State", NullValueHandling = NullValueHandling.Ignore)]
        public string SmryPayeeState { get; set; }
        [JsonProperty("Smry_Payee_ZIP", NullValueHandling = NullValueHandling.Ignore)]
        public string SmryPayeeZIP { get; set; }
        [JsonProperty("Joint_Payee", NullValueHandling = NullValueHandling.Ignore)]
        public string JointPayee { get; set; }
        [JsonProperty("Appl_of_Origin", NullValueHandling = NullValueHandling.Ignore)]
        public string ApplOfOrigin { get; set; }
        [JsonProperty("Batch", NullValueHandling = NullValueHandling.Ignore)]
        public string Batch { get; set; }
        [JsonProperty("Batch_Source", NullValueHandling = NullValueHandling.Ignore)]
        public string BatchSource { get; set; }
        [JsonProperty("DP_Location", NullValueHandling = NullValueHandling.Ignore)]
        public string DPLocation { get; set; }
        [JsonProperty("DP_Map_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string DPMapID { get; set; }
        [JsonProperty("Run", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Run { get; set; }
        [JsonProperty("Sequence", NullValueHandling = NullValueHandling.Ignore)]
        public decimal Sequence { get; set; }
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string OperatorStamp { get; set; }
        /// <summary>
        /// The JSON name is DateStamp with no underscore, while the C# property is Date_Stamp.
        /// Payload keys must match the attribute, not the property.
        /// </summary>
        [JsonProperty("DateStamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Date_Stamp { get; set; }
        /// <summary>
        /// This is a TimeSpan rather than a DateTime, so Newtonsoft reads it from a string in
        /// TimeSpan form such as 08:30:00. A missing or null value leaves TimeSpan.Zero.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan TimeStamp { get; set; }
        [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string RowID { get; set; }
        [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        public string RowVersion { get; set; }
        [JsonProperty("Check_Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string CheckNotes { get; set; }
        [JsonProperty("Check_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        public string CheckFileLinks { get; set; }
    }
}
