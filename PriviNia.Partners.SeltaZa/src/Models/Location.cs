/*
 * Location record that adds only a Description string.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class Location : SeltaZaBase
    {
        public string Description { get; set; }
    }
}
