using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A conformed cost center as the API serves it.
    /// </summary>
    public class CostCenterModel : CostCenter
    {
    }
}
