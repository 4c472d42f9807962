namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a VendorInsuranceCoverages in your source ERP.
    /// </summary>
    public class VendorInsuranceCoverages : ConformedBase
    {
    }
}
