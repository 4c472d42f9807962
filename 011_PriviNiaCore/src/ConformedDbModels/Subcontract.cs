namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Subcontract in your source ERP.
    /// </summary>
    public class Subcontract : ConformedBase
    {
    }
}
