namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a TimeEntryCode in your source ERP.
    /// </summary>
    public class TimeEntryCode : ConformedBase
    {
    
        public string Number { get; set; }
    }
}
