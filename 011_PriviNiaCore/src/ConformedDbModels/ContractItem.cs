namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ContractItem in your source ERP.
    /// </summary>
    public class ContractItem : ConformedBase
    {
    }
}
