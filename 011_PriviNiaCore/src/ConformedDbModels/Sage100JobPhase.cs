namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Sage100JobPhase in your source ERP.
    /// </summary>
    public class Sage100JobPhase : ConformedBase
    {
    }
}
