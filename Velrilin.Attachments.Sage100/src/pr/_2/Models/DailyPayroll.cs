/*
 * Maps a daily payroll entry to and from JSON via Newtonsoft.Json, binding each property to its
 * snake_case field name; NestedDailyPayroll wraps it under a data key.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.pr._2.Models
{
    public class DailyPayroll
    {
        /// <summary>
        /// Idnum is a string, so any id format is passed through without numeric conversion.
        /// </summary>
        [JsonProperty("idnum")]
        public string Idnum { get; set; }

        /// <summary>
        /// Date stays a string, with no parsing.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        /// <summary>
        /// Employee, PayType and CostUnit are non-nullable. A missing value becomes 0, and an
        /// explicit JSON null throws under default Newtonsoft.Json settings.
        /// </summary>
        [JsonProperty("employee")]
        public int Employee { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("service_order_num")]
        public string ServiceOrderNum { get; set; }

        /// <summary>
        /// Job, phase and similar references are nullable, so an entry can omit them and
        /// deserialize with null.
        /// </summary>
        [JsonProperty("job")]
        public int? Job { get; set; }

        [JsonProperty("equipment_repaired")]
        public int? EquipmentRepaired { get; set; }

        [JsonProperty("locality")]
        public int? Locality { get; set; }

        [JsonProperty("certified")]
        public string Certified { get; set; }

        [JsonProperty("phase")]
        public int? Phase { get; set; }

        [JsonProperty("cost_code")]
        public string CostCode { get; set; }

        [JsonProperty("pay_type")]
        public int PayType { get; set; }

        [JsonProperty("paygroup")]
        public int? Paygroup { get; set; }

        /// <summary>
        /// Pay rate, hours, pieces and the equipment time fields are strings, so numeric text is
        /// kept exactly as sent and any arithmetic needs parsing first.
        /// </summary>
        [JsonProperty("pay_rate")]
        public string PayRate { get; set; }

        [JsonProperty("hours")]
        public string Hours { get; set; }

        [JsonProperty("piece_rate")]
        public string PieceRate { get; set; }

        [JsonProperty("pieces")]
        public string Pieces { get; set; }

        [JsonProperty("comp_code")]
        public int? CompCode { get; set; }

        [JsonProperty("department")]
        public int? Department { get; set; }

        [JsonProperty("operated_equipment")]
        public int? OperatedEquipment { get; set; }

        [JsonProperty("cost_unit")]
        public int CostUnit { get; set; }

        [JsonProperty("operated")]
        public string Operated { get; set; }

        [JsonProperty("standby")]
        public string Standby { get; set; }

        [JsonProperty("idle")]
        public string Idle { get; set; }

        [JsonProperty("rental_unit")]
        public int? RentalUnit { get; set; }

        [JsonProperty("operated_rental")]
        public string OperatedRental { get; set; }

        [JsonProperty("standby_rental")]
        public string StandbyRental { get; set; }

        [JsonProperty("idle_rental")]
        public string IdleRental { get; set; }

        [JsonProperty("user_defined")]
        public string UserDefined { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        [JsonProperty("absence")]
        public int? Absence { get; set; }
    }
}
