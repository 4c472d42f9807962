/*
 * A time entry as plain data, with the DataAnnotations Required attribute on employee, job, cost
 * code, date and pay type.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Core.UniApiModels.TimeTracking
{
    public class TimeEntry
    {
        [Required] public string Employee { get; set; }

        [Required] public string Job { get; set; }

        [Required] public string CostCode { get; set; }

        [Required] public DateTime Date { get; set; }

        public string Phase { get; set; }

        public string Department { get; set; }

        public string ServiceOrder { get; set; }

        /// <summary>
        /// Start, end, rate and hours are all optional, and nothing here checks them against each
        /// other.
        /// </summary>
        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        public decimal? Rate { get; set; }

        public decimal? Hours { get; set; }

        [Required] public PayType PayType { get; set; }

        public string Notes { get; set; }
    }
}
