/*
 * Holds a manufacturer's name on top of the shared SeltaZaBase columns.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class Manufacturer : SeltaZaBase
    {
        public string Name { get; set; }
    }
}
