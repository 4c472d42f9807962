/*
 * Describes one standard cost code record as a plain data object that Json.NET maps to and from
 * underscore-named JSON keys; it has no behaviour of its own. Most members carry
 * NullValueHandling.Ignore. A null value is then left out of serialized output, and a JSON null on
 * input leaves the property unset. Cost_Code and Exempt_Status lack that setting, so under default
 * serializer settings they are written even when null. The MaxLength attributes bound the strings
 * only when a caller runs DataAnnotations validation; Json.NET itself reads and writes longer text
 * without complaint.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.jc.v1.standard_cost_codes
{
    /// <summary>
    /// Members follow the text order of their JSON keys, so Category_10 to Category_12 sit before
    /// Category_2. Json.NET matches properties by key name, so this order has no effect on reading.
    /// The twelve Category slots and twelve Unit_Description slots are separate properties, and
    /// nothing in this class pairs Category_N with Unit_Description_N.
    /// </summary>
    public class StandardCostCode
    {
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Accumulate_As", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string AccumulateAs { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category1 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_10", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category10 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_11", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category11 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_12", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category12 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category2 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category3 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category4 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category5 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_6", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category6 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_7", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category7 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_8", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category8 { get; set; }
        /// <summary>
        /// Maximum Length: 3
        /// </summary>
        [JsonProperty("Category_9", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(3)]
        public string Category9 { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Cost_Account_A", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostAccountA { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Cost_Account_B", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostAccountB { get; set; }
        /// <summary>
        /// Maximum Length: 25
        /// </summary>
        [JsonProperty("Cost_Account_C", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(25)]
        public string CostAccountC { get; set; }
        /// <summary>
        /// Maximum Length: 12
        /// </summary>
        [JsonProperty("Cost_Code")]
        [MaxLength(12)]
        public string CostCode { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Cost_Unit_Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string CostUnitDescription { get; set; }

        /// <summary>
        /// Nullable, so a record without this stamp comes through as absent rather than as
        /// DateTime.MinValue. The stamp is split between this DateTime and the TimeSpan TimeStamp
        /// below, and nothing here joins them. A caller needing one moment must add TimeStamp to
        /// DateStamp.Value.Date itself.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        /// <summary>
        /// Maximum Length: 30
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Exempt_Status")]
        [MaxLength(20)]
        public string ExemptStatus { get; set; }
        /// <summary>
        /// A plain bool with no NullValueHandling, so it is always written as true or false. A
        /// payload missing the key leaves it false, so an absent value and an explicit false look
        /// the same. A JSON null here makes deserialization throw, because bool cannot hold null.
        /// </summary>
        [JsonProperty("Group_Cost_Code")]
        public bool GroupCostCode { get; set; }
        /// <summary>
        /// Maximum Length: 20
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }
        /// <summary>
        /// Maximum Length: 8
        /// </summary>
        [JsonProperty("Overhead_Table", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(8)]
        public string OverheadTable { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Production_Unit_Desc", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string ProductionUnitDesc { get; set; }
        /// <summary>
        /// Same handling as GroupCostCode. An object built in code and serialized without setting
        /// this sends false, not an omitted key.
        /// </summary>
        [JsonProperty("Send_Cost_to_Billings")]
        public bool SendCosttoBillings { get; set; }
        /// <summary>
        /// Json.NET reads a TimeSpan from a string such as "14:30:00", giving 14 hours 30 minutes,
        /// and writes it back in that form. Text that does not parse as a TimeSpan fails
        /// deserialization rather than becoming null.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription1 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_10", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription10 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_11", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription11 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_12", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription12 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription2 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_3", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription3 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_4", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription4 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_5", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription5 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_6", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription6 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_7", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription7 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_8", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription8 { get; set; }
        /// <summary>
        /// Maximum Length: 6
        /// </summary>
        [JsonProperty("Unit_Description_9", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(6)]
        public string UnitDescription9 { get; set; }
        /// <summary>
        /// Last of the three non-nullable flags. Like the other two it is always serialized and
        /// reads as false whenever the key is absent.
        /// </summary>
        [JsonProperty("Use_Employee_Work_State")]
        public bool UseEmployeeWorkState { get; set; }

    }
}
