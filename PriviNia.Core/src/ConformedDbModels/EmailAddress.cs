namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a EmailAddress in your source ERP.
    /// </summary>
    public class EmailAddress : ConformedBase
    {
    }
}
