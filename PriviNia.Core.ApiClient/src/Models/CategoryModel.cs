using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A conformed category as the API serves it (api/Categories).
    /// </summary>
    public class CategoryModel : Category
    {
    }
}
