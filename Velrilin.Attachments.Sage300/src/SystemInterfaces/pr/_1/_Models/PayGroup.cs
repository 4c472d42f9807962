using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models {
    /// <summary>
    /// Class that represents rows of the [Pay Group] table.
    /// </summary>
    public class PayGroup {

        /// <summary>
        /// Gets and sets the [PAY GROUP] column.
        /// </summary>
        public string Pay_Group { get; set; }

        /// <summary>
        /// Gets and sets the [PAY GROUP NAME] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Pay_Group_Name { get; set; }

        /// <summary>
        /// Gets and sets the [AUTO SALARY] column.
        /// </summary>
        public bool Auto_Salary { get; set; }

        /// <summary>
        /// Gets and sets the [EARNINGS EXPENSE ACCT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Earnings_Expense_Account { get; set; }

        /// <summary>
        /// Gets and sets the [BURDEN EXPENSE ACCT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Burden_Expense_Account { get; set; }

        /// <summary>
        /// Gets and sets the [PAY FREQUENCY] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Pay_Frequency { get; set; }

        /// <summary>
        /// Gets and sets the [DAYS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Days { get; set; }

        /// <summary>
        /// Gets and sets the [WEEKS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? Weeks { get; set; }

        /// <summary>
        /// Gets and sets the [SALARY HOURS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Newtonsoft.Json.JsonConverter(typeof(DecimalConverter))]
        public decimal? Salary_Hours { get; set; }

        /// <summary>
        /// Gets and sets the [BANK ACCT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Bank_Account { get; set; }

        /// <summary>
        /// Gets and sets the [CUSTOM SORT] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Custom_Sort { get; set; }

        /// <summary>
        /// Gets and sets the [ROUND NET] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Round_Net { get; set; }

        /// <summary>
        /// Gets and sets the [PAY BASIS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Pay_Basis { get; set; }

        /// <summary>
        /// Gets and sets the [PAY GROUP NOTES] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Pay_Group_Notes { get; set; }

        /// <summary>
        /// Gets and sets the [PAY GROUP FILE LINKS] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Pay_Group_File_Links { get; set; }

        /// <summary>
        /// Gets and sets the [OPERATOR STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Gets and sets the [ROW ID] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }

        /// <summary>
        /// Gets and sets the [ROW VERSION] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }

        /// <summary>
        /// Gets and sets the [DATE STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// Gets and sets the [TIME STAMP] column.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

    }
}
