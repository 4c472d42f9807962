using PriviNia.Core.ConformedDbModels;

namespace PriviNia.Core.ApiClient.Models
{
    /// <summary>
    /// A conformed model as the API serves it (api/Models), with the id of its category.
    /// </summary>
    public class ModelModel : Model
    {
        public int? CategoryId { get; set; }
    }
}
