/*
 * JsonProperty renames each PascalCase property to an underscored JSON name, and DataAnnotations
 * MaxLength limits sit on most strings. Newtonsoft.Json reads the names but not the lengths, so an
 * over-long value still serializes. MaxLength is checked only where the object goes through
 * DataAnnotations validation. Properties with NullValueHandling.Ignore are dropped from output
 * when null. Cost_Code, Exempt_Status and the three bools have no such setting and are always
 * written.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    public class StandardCostCode
    {
        /// <summary>
        /// Only the string in JsonProperty decides which JSON field binds to the property. Renaming
        /// the C# property leaves the JSON unchanged, while changing that string changes the
        /// binding.
        /// </summary>
        [JsonProperty("Accumulate_As", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string AccumulateAs { get; set; }

        /// <summary>
        /// There are twelve category slots, Category_1 to Category_12, each at most three
        /// characters. They are declared in string order of their JSON names (1, 10, 11, 12, 2, …)
        /// rather than in numeric order.
        /// </summary>
        [JsonProperty("Category_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category1 { get; set; }

        [JsonProperty("Category_10", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category10 { get; set; }

        [JsonProperty("Category_11", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category11 { get; set; }

        [JsonProperty("Category_12", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category12 { get; set; }

        [JsonProperty("Category_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category2 { get; set; }

        [JsonProperty("Category_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category3 { get; set; }

        [JsonProperty("Category_4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category4 { get; set; }

        [JsonProperty("Category_5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category5 { get; set; }

        [JsonProperty("Category_6", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category6 { get; set; }

        [JsonProperty("Category_7", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category7 { get; set; }

        [JsonProperty("Category_8", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category8 { get; set; }

        [JsonProperty("Category_9", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category9 { get; set; }

        /// <summary>
        /// There are three cost account fields, A to C, each limited to 25 characters.
        /// </summary>
        [JsonProperty("Cost_Account_A", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostAccountA { get; set; }

        [JsonProperty("Cost_Account_B", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostAccountB { get; set; }

        [JsonProperty("Cost_Account_C", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostAccountC { get; set; }

        /// <summary>
        /// Unlike most strings here it has no NullValueHandling, so a null code is written as an
        /// explicit JSON null instead of being left out. It is limited to 12 characters.
        /// </summary>
        [JsonProperty("Cost_Code")]
        [MaxLength(12)]
        public string CostCode { get; set; }

        /// <summary>
        /// Limited to six characters, the same limit as ProductionUnitDesc and every
        /// UnitDescription slot.
        /// </summary>
        [JsonProperty("Cost_Unit_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string CostUnitDescription { get; set; }

        /// <summary>
        /// The stamp is split over two nullable properties, a DateTime here and a TimeSpan in
        /// TimeStamp, and each is left out of output when null.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// No NullValueHandling, so a null status is serialized as null. It holds 20 characters at
        /// most.
        /// </summary>
        [JsonProperty("Exempt_Status")]
        [MaxLength(20)]
        public string ExemptStatus { get; set; }

        /// <summary>
        /// This bool and the other two in the class are non-nullable. A missing JSON field reads as
        /// false, and the value is always written.
        /// </summary>
        [JsonProperty("Group_Cost_Code")]
        public bool GroupCostCode { get; set; }

        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        [JsonProperty("Overhead_Table", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(8)]
        public string OverheadTable { get; set; }

        [JsonProperty("Production_Unit_Desc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string ProductionUnitDesc { get; set; }

        [JsonProperty("Send_Cost_to_Billings")]
        public bool SendCosttoBillings { get; set; }

        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        /// <summary>
        /// There are twelve unit description slots, numbered like the Category slots and declared
        /// in the same string order, each at most six characters.
        /// </summary>
        [JsonProperty("Unit_Description_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription1 { get; set; }

        [JsonProperty("Unit_Description_10", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription10 { get; set; }

        [JsonProperty("Unit_Description_11", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription11 { get; set; }

        [JsonProperty("Unit_Description_12", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription12 { get; set; }

        [JsonProperty("Unit_Description_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription2 { get; set; }

        [JsonProperty("Unit_Description_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription3 { get; set; }

        [JsonProperty("Unit_Description_4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription4 { get; set; }

        [JsonProperty("Unit_Description_5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription5 { get; set; }

        [JsonProperty("Unit_Description_6", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription6 { get; set; }

        [JsonProperty("Unit_Description_7", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription7 { get; set; }

        [JsonProperty("Unit_Description_8", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription8 { get; set; }

        [JsonProperty("Unit_Description_9", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription9 { get; set; }

        /// <summary>
        /// Serialized even when false, like GroupCostCode and SendCosttoBillings.
        /// </summary>
        [JsonProperty("Use_Employee_Work_State")]
        public bool UseEmployeeWorkState { get; set; }
    }
}
