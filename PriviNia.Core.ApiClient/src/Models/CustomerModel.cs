using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A conformed customer as the API serves it.
    /// </summary>
    public class CustomerModel : Customer
    {
    }
}
