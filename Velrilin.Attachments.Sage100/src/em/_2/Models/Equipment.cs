/*
 * Maps an equipment record to and from JSON with Newtonsoft.Json, each property bound to a
 * snake_case name through JsonProperty. The C# property names can change without changing the wire
 * format, but the attribute strings cannot.
 */
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage100.em._2.Models
{
    /// <summary>
    /// Every property is settable and unvalidated; ranges, required fields and references such as
    /// department or lender are not enforced here.
    /// </summary>
    public class Equipment
    {
        /// <summary>
        /// EquipId is nullable, so a record with no equip_id deserializes with null rather than 0.
        /// </summary>
        [JsonProperty("equip_id")]
        public int? EquipId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("serial_num")]
        public string SerialNum { get; set; }

        [JsonProperty("license_num")]
        public string LicenseNum { get; set; }

        [JsonProperty("puc_num")]
        public string PucNum { get; set; }

        [JsonProperty("loan_num")]
        public string LoanNum { get; set; }

        [JsonProperty("lender")]
        public int? Lender { get; set; }

        /// <summary>
        /// Date-like fields such as purchased and pay_date are kept as strings, so no date parsing
        /// or format conversion happens and values pass through as given.
        /// </summary>
        [JsonProperty("purchased")]
        public string Purchased { get; set; }

        [JsonProperty("pay_date")]
        public string PayDate { get; set; }

        [JsonProperty("loan_type")]
        public int? LoanType { get; set; }

        /// <summary>
        /// Cost, rate and amount fields in this class are nullable ints, so they cannot hold
        /// fractions; total_miles is the only decimal field.
        /// </summary>
        [JsonProperty("interest_rate")]
        public int? InterestRate { get; set; }

        [JsonProperty("payment_amount")]
        public int? PaymentAmount { get; set; }

        [JsonProperty("monthly_depreciation")]
        public int? MonthlyDepreciation { get; set; }

        [JsonProperty("depreciation_expense")]
        public int? DepreciationExpense { get; set; }

        [JsonProperty("interest_expense")]
        public int? InterestExpense { get; set; }

        [JsonProperty("department")]
        public int? Department { get; set; }

        [JsonProperty("user_def1")]
        public string UserDef1 { get; set; }

        [JsonProperty("user_def2")]
        public string UserDef2 { get; set; }

        [JsonProperty("last_location")]
        public string LastLocation { get; set; }

        /// <summary>
        /// The operated, standby and idle bill and cost fields are independent nullable ints; no
        /// totals are computed from them in this class.
        /// </summary>
        [JsonProperty("operated_bill")]
        public int? OperatedBill { get; set; }

        [JsonProperty("operated_cost")]
        public int? OperatedCost { get; set; }

        [JsonProperty("standby_bill")]
        public int? StandbyBill { get; set; }

        [JsonProperty("standby_cost")]
        public int? StandbyCost { get; set; }

        [JsonProperty("idle_bill")]
        public int? IdleBill { get; set; }

        [JsonProperty("idle_cost")]
        public int? IdleCost { get; set; }

        [JsonProperty("total_hours")]
        public int? TotalHours { get; set; }

        [JsonProperty("total_miles")]
        public decimal? TotalMiles { get; set; }

        [JsonProperty("type")]
        public int? Type { get; set; }

        [JsonProperty("start_date")]
        public string StartDate { get; set; }

        [JsonProperty("end_date")]
        public string EndDate { get; set; }

        [JsonProperty("start_value")]
        public int? StartValue { get; set; }

        [JsonProperty("ending_value")]
        public int? EndingValue { get; set; }

        [JsonProperty("insurance")]
        public int? Insurance { get; set; }

        [JsonProperty("financing")]
        public int? Financing { get; set; }

        [JsonProperty("tax_and_license")]
        public int? TaxAndLicense { get; set; }

        [JsonProperty("inspection")]
        public int? Inspection { get; set; }

        [JsonProperty("overhaul")]
        public int? Overhaul { get; set; }

        [JsonProperty("storage")]
        public int? Storage { get; set; }

        [JsonProperty("cost_of_capital")]
        public int? CostOfCapital { get; set; }

        [JsonProperty("unit")]
        public int? Unit { get; set; }

        [JsonProperty("estimated_use")]
        public int? EstimatedUse { get; set; }

        [JsonProperty("fuel_and_oil")]
        public int? FuelAndOil { get; set; }

        [JsonProperty("tires")]
        public int? Tires { get; set; }

        [JsonProperty("maintenance")]
        public int? Maintenance { get; set; }

        [JsonProperty("other_operated")]
        public int? OtherOperated { get; set; }

        /// <summary>
        /// last_posted, start_date and end_date follow the same string-date rule as purchased.
        /// </summary>
        [JsonProperty("last_posted")]
        public string LastPosted { get; set; }

        [JsonProperty("notes")]
        public string Notes { get; set; }

        /// <summary>
        /// ImageFile is a plain string; this class does no loading or validation of it.
        /// </summary>
        [JsonProperty("image_file")]
        public string ImageFile { get; set; }

        [JsonProperty("fluid_change")]
        public int? FluidChange { get; set; }

        [JsonProperty("minor_repair")]
        public int? MinorRepair { get; set; }

        [JsonProperty("oil_change")]
        public int? OilChange { get; set; }

        /// <summary>
        /// The billing groups (daily, weekly and monthly, each split into operated, standby and
        /// idle) are separate nullable fields, and nothing here derives one from another.
        /// </summary>
        [JsonProperty("mobilization_billing_amount")]
        public int? MobilizationBillingAmount { get; set; }

        [JsonProperty("daily_operated_billing")]
        public int? DailyOperatedBilling { get; set; }

        [JsonProperty("daily_standby_billing")]
        public int? DailyStandbyBilling { get; set; }

        [JsonProperty("daily_idle_billing")]
        public int? DailyIdleBilling { get; set; }

        [JsonProperty("weekly_operated_billing")]
        public int? WeeklyOperatedBilling { get; set; }

        [JsonProperty("weekly_standby_billing")]
        public int? WeeklyStandbyBilling { get; set; }

        [JsonProperty("weekly_idle_billing")]
        public int? WeeklyIdleBilling { get; set; }

        [JsonProperty("monthly_operated_billing")]
        public int? MonthlyOperatedBilling { get; set; }

        [JsonProperty("monthly_standby_billing")]
        public int? MonthlyStandbyBilling { get; set; }

        [JsonProperty("monthly_idle_billing")]
        public int? MonthlyIdleBilling { get; set; }

        /// <summary>
        /// Status is the only non-nullable property. A missing status deserializes to 0, and an
        /// explicit JSON null makes Newtonsoft.Json throw under default settings.
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("original_hours")]
        public int? OriginalHours { get; set; }

        /// <summary>
        /// OriginalMiles is an int? while TotalMiles is decimal, so only total_miles keeps a
        /// fractional part.
        /// </summary>
        [JsonProperty("original_miles")]
        public int? OriginalMiles { get; set; }
    }
}
