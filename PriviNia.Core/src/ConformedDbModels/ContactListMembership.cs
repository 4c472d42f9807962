namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ContactListMembership in your source ERP.
    /// </summary>
    public class ContactListMembership : ConformedBase
    {
    }
}
