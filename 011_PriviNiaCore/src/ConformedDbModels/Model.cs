namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Model in your source ERP.
    /// </summary>
    public class Model : ConformedBase
    {
    }
}
