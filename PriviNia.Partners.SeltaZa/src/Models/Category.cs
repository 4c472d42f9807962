

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// An equipment category staged from the trimmed equipment types before it is copied to the conformed categories.
    /// </summary>
    public class Category : SeltaZaBase
    {
        public string Name { get; set; }
    }
}
