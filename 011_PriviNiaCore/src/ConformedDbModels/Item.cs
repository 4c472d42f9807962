namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Item in your source ERP.
    /// </summary>
    public class Item : ConformedBase
    {
    }
}
