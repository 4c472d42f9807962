namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a ScaleTicket in your source ERP.
    /// </summary>
    public class ScaleTicket : ConformedBase
    {
    }
}
