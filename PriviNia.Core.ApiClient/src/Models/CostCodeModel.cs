using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A conformed cost code as the API serves it.
    /// </summary>
    public class CostCodeModel : CostCode
    {
    }
}
