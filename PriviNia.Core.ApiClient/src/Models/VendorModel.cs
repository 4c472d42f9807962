using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A conformed vendor as the API serves it (api/Vendors).
    /// </summary>
    public class VendorModel : Vendor
    {
    }
}
