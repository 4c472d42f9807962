namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Crew in your source ERP.
    /// </summary>
    public class Crew : ConformedBase
    {
    }
}
