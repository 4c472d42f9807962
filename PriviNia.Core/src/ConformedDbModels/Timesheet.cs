namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Timesheet in your source ERP.
    /// </summary>
    public class Timesheet : ConformedBase
    {
        public string Notes { get; set; }
    }
}
