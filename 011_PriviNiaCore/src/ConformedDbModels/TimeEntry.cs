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
    }
}
