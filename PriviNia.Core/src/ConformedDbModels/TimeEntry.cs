/*
 * Conformed time entry: hours and an optional rate on a date, tied by nullable keys to an
 * employee, a timesheet and cost objects such as project, cost code, work order or cost center.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a TimeEntry in your source ERP.
    /// </summary>
    public class TimeEntry : ConformedBase
    {
        public System.DateTime? Date { get; set; }
        public string Notes { get; set; }
        public int? Employee_Id { get; set; }
        public int? Timesheet_Id { get; set; }
    
        public string Number { get; set; }
        public decimal? Hours { get; set; }
        /// <summary>
        /// Any number of these keys may be null at once.
        /// </summary>
        public int? Contract_Id { get; set; }
        public int? CostCode_Id { get; set; }
        public int? Department_Id { get; set; }
        public int? Project_Id { get; set; }
        public int? TimeEntryCode_Id { get; set; }
        public int? WorkOrder_Id { get; set; }
        public int? CostCenter_Id { get; set; }
        public decimal? Rate { get; set; }
    }
}
