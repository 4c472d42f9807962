namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a TimeEntry in your source ERP.
    /// </summary>
    public class TimeEntry : ConformedBase
    {
    }
}
