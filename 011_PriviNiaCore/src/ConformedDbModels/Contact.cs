namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Contact in your source ERP.
    /// </summary>
    public class Contact : ConformedBase
    {
    }
}
