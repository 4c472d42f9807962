namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a RFIResponse in your source ERP.
    /// </summary>
    public class RFIResponse : ConformedBase
    {
    }
}
