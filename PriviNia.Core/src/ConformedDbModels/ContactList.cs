namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ContactList in your source ERP.
    /// </summary>
    public class ContactList : ConformedBase
    {
    }
}
